/*
 * Declares a SaveGameManager whose constructor and FetchCloudSave have empty bodies.
 */
using UnityEngine;

public class SaveGameManager {

	public SaveGameManager()
	{}

	public void FetchCloudSave()
	{
	}
}
