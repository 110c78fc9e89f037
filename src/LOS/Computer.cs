/*
 * Scores a movement toward an objective from timestamped 2D positions. The constructor splits the
 * samples around the objective time. ComputeReactionTimeCandidates uses the earlier part to set a
 * rest velocity ceiling and the later part to find candidate reaction times. The caller passes one
 * candidate to SetReactionTime, which measures excursion along the line from the origin to the
 * objective, mean velocity and directional control, then stores them as the Result. Read
 * restMaxVelocity only after ComputeReactionTimeCandidates, and result only after SetReactionTime.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

namespace LOS{

public class Computer{

    /// <summary>
    /// Throws until SetReactionTime has succeeded.
    /// </summary>
    public Result result {
        get {
            if(!IsResultReady()){
                throw new NotComputedException();
            }

            return _result;
        }
    }

    /// <summary>
    /// Set only as a side effect of ComputeReactionTimeCandidates, where it is the threshold a
    /// candidate must exceed.
    /// </summary>
    public float restMaxVelocity {
        get {
            if(!_restMaxVelocity.HasValue){
                throw new NotComputedException("Reaction time candidates should be computed to have rest max velocity.");
            }

            return _restMaxVelocity.Value;
        }
    }

    IEnumerable<Record> _beforeObjectiveRecords = new List<Record>();
    IEnumerable<Record> _afterObjectiveRecords = new List<Record>();

    float _patientHeight;
    /// <summary>
    /// Null until SetReactionTime succeeds; IsResultReady and the result getter test this field
    /// rather than _result.
    /// </summary>
    float? _reactionTime = null;
    float _objectiveTime;
    float? _restMaxVelocity;
    Line _idealLine;
    Result _result;

    // records: All records with time as zero basis. time zero is the moment when the centering part turns to the monitoring part. Negative time means before the turn.
    public Computer(IEnumerable<Record> records, float objectiveTime, Vector2 objectivePos, float patientHeight){

        this._patientHeight = patientHeight;
        this._objectiveTime = objectiveTime;
        // Excursion is measured along this line and directional control across it.
        this._idealLine = new Line(new Vector2(0,0), objectivePos);

        (_beforeObjectiveRecords, _afterObjectiveRecords) = records.SplitAtFirst((record) => record.time >= this._objectiveTime);

    }

    public enum ResultState {
        ReadyToUse,
        NoCenterExit,
        Fall,
        UnknownError
    }

    /// <summary>
    /// Every post-objective sample inside the rest circle gives NoCenterExit; All is true on an
    /// empty sequence, so having no post-objective samples also gives NoCenterExit.
    /// </summary>
    public ResultState AreRecordsReadyForComputation(Circle2D rest){

        if(_afterObjectiveRecords.All((record) => rest.Contains(record.position))){
            Debug.Log("Records not ready");
            return ResultState.NoCenterExit;
        }

        Debug.Log("Records ready");
        return ResultState.ReadyToUse;
    }

    public List<float> ComputeReactionTimeCandidates(){

        var candidates = new List<float>();

        var beforeVelocities = ComputeVelocityRecords(_beforeObjectiveRecords);
        var afterVelocities = ComputeVelocityRecords(_afterObjectiveRecords);

        // Max throws InvalidOperationException when there are fewer than two pre-objective
        // samples, because the velocity list is then empty.
        _restMaxVelocity = beforeVelocities.Select((record) => record.value).Max();

        // The peak search starts at zero and uses a strict comparison, so the earliest of equal
        // peaks wins; if no velocity is positive, maxVelocityTime stays 0.
        var maxAfterVelocity = 0f;
        var maxVelocityTime = 0f;
        foreach(var record in afterVelocities){
            if(record.velocity > maxAfterVelocity){
                maxAfterVelocity = record.velocity;
                maxVelocityTime = record.time;
            }
        }

        // Only velocities up to the peak are kept, then grouped by SplitToSequences with the pair
        // test prev.velocity <= current.velocity; each group can add at most one candidate.
        var filteredSequenceRecords = afterVelocities
                                        .TakeWhile((record) => record.time <= maxVelocityTime)
                                        .SplitToSequences(
                                            (prevCurrent) => prevCurrent.Item1.velocity <= prevCurrent.Item2.velocity
                                            );
        
        foreach(var sequenceRecords in filteredSequenceRecords){

            try{
                // First throws when no velocity in the group exceeds the rest maximum, and the
                // catch skips that group. A crossing at record time 2.35 with objective time 2.0
                // gives candidate 0.35.
                var candidateRecord = sequenceRecords.First((record) => record.velocity > this.restMaxVelocity);
                candidates.Add(candidateRecord.time - this._objectiveTime);
            }
            catch(InvalidOperationException){}

        }

        return candidates;

    }

    public ResultState SetReactionTime(float reactionTime){

        // reactionTime is based on record
        // reactionTimeRecord.time is based on zero
        var reactionMoment = reactionTime + this._objectiveTime;
        // Candidate 0.35 with objective time 2.0 gives moment 2.35. At least one sample must
        // remain after it, because the excursion and directional steps call First and
        // ElementAt(0).
        var afterReactionTimeRecords = _afterObjectiveRecords.SkipWhile((record) => record.time < reactionMoment);

        var (endExcursionRecord, maxExcursionRecord) = ComputeEndAndMaxExcursions(afterReactionTimeRecords);

        // until end position:
        var meanVelocity = ComputeMeanVelocity(afterReactionTimeRecords, reactionMoment, endExcursionRecord.time);

        // Null means fewer than two samples fell in the 5–95% window; _result and _reactionTime
        // keep their previous values.
        if(meanVelocity == null) return ResultState.UnknownError;

        var directionalControl = ComputeDirectionalControl(afterReactionTimeRecords);

        // Only afterSpawnVelocityRecords is filled; the other DebugData fields keep their
        // defaults.
        _result = new Result {
             directionalControl = directionalControl
            ,endExcursion = endExcursionRecord.excursion
            ,maxExcursion = maxExcursionRecord.excursion
            ,meanVelocity = meanVelocity.Value
            ,reactionTime = reactionTime

            ,debugData = new DebugData{
             afterSpawnVelocityRecords = ComputeVelocityRecords(this._afterObjectiveRecords)
            }
        };
        // Set last, so result becomes readable only after every metric above was computed.
        _reactionTime = reactionTime;

        return ResultState.ReadyToUse;

    }

    public bool IsResultReady(){
        return _reactionTime != null;
    }

    public List<Record> GetBeforeObjectiveRecords(){
        return _beforeObjectiveRecords.ToList();
    }

    public List<Record> GetAfterObjectiveRecords(){
        return _afterObjectiveRecords.ToList();
    }

    public List<VelocityRecord> GetBeforeObjectiveVelocityRecords(){

        return ComputeVelocityRecords(_beforeObjectiveRecords);
    }


    public List<VelocityRecord> GetAfterObjectiveVelocityRecords(){

        return ComputeVelocityRecords(_afterObjectiveRecords);
    }

    /// <summary>
    /// Returns one entry per sample after the first, so n samples give n-1 velocities. Angles 4
    /// then 6, half a time unit apart, give velocity 4. Equal times give an infinite or NaN
    /// velocity, because float division by zero does not throw.
    /// </summary>
    public List<VelocityRecord> ComputeVelocityRecords(IEnumerable<Record> records){

        var velocityRecords = new List<VelocityRecord>();

        if(records.Count() == 0){

            return velocityRecords;

        }

        var previousDegree = LeanAngle(records.First().position);
        var previousTime = records.First().time;


        // Initial velocity assumed to be zero.
        for(int i = 1; i < records.Count(); i++){

            var record = records.ElementAt(i);

            var currentDegree = LeanAngle(record.position);
            var currentTime = record.time;

            var currentVel = Mathf.Abs(currentDegree - previousDegree) / (currentTime - previousTime);

            velocityRecords.Add(new VelocityRecord{
                velocity = currentVel,
                time = currentTime,
            });

            previousDegree = currentDegree;
            previousTime = currentTime;

        }

        return velocityRecords;

    }

    /// <summary>
    /// Uses only the distance from the origin, not the direction, so movement around a circle
    /// centred on the origin gives zero velocity.
    /// </summary>
    private static float LeanAngle(Vector2 position){

        var ratio = LOSUtilities.InverseLerpUnclamped(0f, 1f, position.magnitude);

        return ratio * 8;
    }

    /// <summary>
    /// Excursion is the projected x divided by the ideal line vector's x, a fraction of the way to
    /// the objective. The end excursion is the first sample where excursion drops after having
    /// risen while still above 0.1; otherwise it falls back to the maximum. With 0.0, 0.3, 0.5,
    /// 0.45 the end is 0.45, while the maximum keeps tracking later samples. The maximum starts at
    /// 0, so all-negative excursions report 0 at time 0.
    /// </summary>
    private (ExcursionRecord endExcursion, ExcursionRecord maxExcursion) ComputeEndAndMaxExcursions(IEnumerable<Record> afterReactionTimeRecords){

        var abortiveFound = false;
        var startedExcursion = false;

        var center = _idealLine.start;
        var dir = _idealLine.direction;

        // In the direction of ideal line
        var previousExcursion = Vector2Extras.ProjectOnLineDir(afterReactionTimeRecords.First().position, center, dir).x / _idealLine.vector.x;

        var resultExcursion = 0f;
        var resultExcursionTime = 0f;
        var accumulatedMaxExcursion = 0f;
        var accumulatedMaxExcursionTime = 0f;

        foreach(var record in afterReactionTimeRecords){

            var currentExcursion = (Vector2Extras.ProjectOnLineDir(record.position, center, dir) - center).x / _idealLine.vector.x;

            if(currentExcursion > accumulatedMaxExcursion){
                accumulatedMaxExcursion = currentExcursion;
                accumulatedMaxExcursionTime = record.time;
            }

            if(!abortiveFound){

                if(previousExcursion < currentExcursion){
                    startedExcursion = true;
                }
                else if(previousExcursion > currentExcursion){

                    if(startedExcursion){

                        if(currentExcursion > 0.1f){
                            resultExcursion = currentExcursion;
                            resultExcursionTime = record.time;
                            abortiveFound = true;
                        }

                    }

                }

            }

            previousExcursion = currentExcursion;
        }

        var endExcursionRecord = new ExcursionRecord {
            excursion = abortiveFound ? resultExcursion : accumulatedMaxExcursion,
            time = abortiveFound ? resultExcursionTime : accumulatedMaxExcursionTime,
        };

        var maxExcursionRecord = new ExcursionRecord {
            excursion = accumulatedMaxExcursion,
            time = accumulatedMaxExcursionTime
        };

        return (endExcursionRecord, maxExcursionRecord);
    }

    /// <summary>
    /// Keeps the middle 90% of the span from the reaction moment to the end time, so 1.0 to 3.0
    /// keeps samples from 1.1 to 2.9. Returns null when fewer than two samples remain, since each
    /// velocity needs a pair.
    /// </summary>
    private float? ComputeMeanVelocity(IEnumerable<Record> afterReactionTimeRecords, float reactionMoment, float epeTime){

        var percentile5 = Mathf.Lerp(reactionMoment, epeTime, 0.05f);
        var percentile95 = Mathf.Lerp(reactionMoment, epeTime, 0.95f);

        var records = ComputeVelocityRecords(
            afterReactionTimeRecords
            .Where((record) => percentile5 <= record.time && record.time <= percentile95)
        );

        if(records.Count() == 0){
            return null;
        }

        return records.Select((record) => record.velocity).Average();

    }

    /// <summary>
    /// For each sample after the first, records a signed distance across the ideal line (negated on
    /// the side where SignedAngle is positive) and a position along it. The score is (sdAlong -
    /// sdAcross) / sdAlong, floored at 0; sdAlong 0.4 and sdAcross 0.1 give 0.75. Fewer than two
    /// samples return -1.
    /// </summary>
    private float ComputeDirectionalControl(IEnumerable<Record> afterReactionTimeRecords){

        // Assume that field edges are the opposite ends of x-axis.
        var startX = afterReactionTimeRecords.ElementAt(0).position.x;

        var center = _idealLine.start;
        var dir = _idealLine.direction;

        var errors = new List<Vector2>();

        for(int i = 1; i < afterReactionTimeRecords.Count(); i++){

            var currentPos = afterReactionTimeRecords.ElementAt(i).position;

            var projected = currentPos.ProjectOnLine(center, dir);

            var isAheadOfCenter = Vector2.SignedAngle(dir, currentPos - center) > 0;
            var distance = Vector2.Distance(currentPos, projected);

            if(isAheadOfCenter) distance = -distance;

            // 射影したものの、理想線の開始点からの、理想線の座標系から見たxを計算して距離を出している
            var proj2CenterNormalized = 0f;

            // この場合、ベクトルのx成分が0である可能性があり、ゼロ除算はできない
            // 一方、ベクトルはゼロ値にならない
            if(dir.x != 0f){
                proj2CenterNormalized = projected.x / dir.x;
            }
            else {
                proj2CenterNormalized = projected.y / dir.y;
            }

            errors.Add(new Vector2(distance, proj2CenterNormalized));
        }

        if(errors.Count == 0){
            return -1;
        }
    
        var errorMean = new Vector2(0, 0);

        foreach(var error in errors){

            errorMean += error;
        }

        errorMean /= errors.Count;

        var errorDispersion = new Vector2(0, 0);

        foreach(var error in errors){

            var diff = error - errorMean;

            errorDispersion += Vector2.Scale(diff, diff);

        }

        // Population variance: divided by n, not n-1.
        errorDispersion /= errors.Count;

        var errorSd = new Vector2(
             Mathf.Sqrt(errorDispersion.x) 
            ,Mathf.Sqrt(errorDispersion.y) 
            );
    
        var directionalControl = (errorSd.y-errorSd.x)/errorSd.y;
        directionalControl = Mathf.Max(0f, directionalControl);

        return directionalControl;
    }


}

}
