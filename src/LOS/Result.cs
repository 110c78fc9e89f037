/*
 * Metrics that Computer.SetReactionTime produces, plus optional velocity traces for inspection.
 */
using System.Collections.Generic;
using UnityEngine;

namespace LOS{
public struct Result {

    public float directionalControl;

    public float endExcursion;

    public float maxExcursion;

    public float meanVelocity;

    public float? reactionTime;

    public DebugData? debugData;

    /// <summary>
    /// True only when a reaction time is set; Computer always sets it, but a default Result leaves
    /// it null.
    /// </summary>
    public bool isFullyUsable {
        get {
            return reactionTime != null;
        }
    }

    public override string ToString()
    {
        return
            $"directionalControl: {directionalControl}, " +
            $"endExcursion: {endExcursion}, " +
            $"maxExcursion: {maxExcursion}, " +
            $"meanVelocity: {meanVelocity}, " +
            $"reactionTime: " + (reactionTime == null ? "null" : $"{reactionTime.Value}");
    }

}

/// <summary>
/// Computer fills only afterSpawnVelocityRecords; the other fields keep their defaults.
/// </summary>
public struct DebugData {

    public List<VelocityRecord> beforeSpawnVelocityRecords;

    public List<VelocityRecord> afterSpawnVelocityRecords;

    public float restMaxVelocity;

    public float epeTime;

    public float reactionMoment;
}

}
