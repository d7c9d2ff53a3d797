using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// Contract for the sudden-death effect that ends a match.
/// </summary>
public interface ISuddenDeath  
{    
    /// <summary>
    /// Used to indicate to various game core classes that checks need to occur to note that sudden death is now active.    
    /// </summary>
    void Invoke();
    /// <summary>
    /// Remove the sudden death projector from the screen.    
    /// </summary>
    void Retract(bool fastRetract);
    /// <summary>
    /// Stop the sudden death projector from its current mode of action.
    /// </summary>
    void Stop();
    /// <summary>
    /// Reset the transform, only used in the sudden death projector.
    /// </summary>
    void Reset();
    /// <summary>
    /// Returns the active mode of sudden death, in single-player or multplayer.    
    /// </summary>
    /// <returns></returns>
    Utils.SuddenDeathType GetSuddenDeathType();
    /// <summary>
    /// The spawn points of the given ones that this hazard leaves safe.
    /// </summary>
    List<Vector3> GetFreeSpawnPositions(List<Vector3> positions);
}

/// <summary>
/// Descending and Ascending describe the projector moving in and out; FastRetracting is the quicker
/// exit that Retract(true) asks for.
/// </summary>
public enum SuddenDeathState
{
    Inactive,
    Descending,
    Ascending,
    FastRetracting,
    Stationary
}
