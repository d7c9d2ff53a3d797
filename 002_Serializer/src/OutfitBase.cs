/*
 * Serializable data holder pairing an id with a list of strings for each of six skin slots.
 */
using System;
using System.Collections.Generic;

[Serializable]
public abstract class OutfitBase
{
    public string id;
    public List<string> helmet;
    public List<string> torso;
    public List<string> car;
    public List<string> tyreFront;
    public List<string> tyreBack;
    public List<string> jumpEffect;
}
