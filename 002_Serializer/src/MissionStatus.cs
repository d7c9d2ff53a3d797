/*
 * Declares an empty serializable class that carries no fields.
 */
using System;
using Serializer;

[Serializable]
public class MissionStatus
{

}
