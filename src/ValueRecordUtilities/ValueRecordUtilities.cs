/*
 * Generic helpers for float-valued timestamped records: a thinning filter that drops samples near
 * the last kept value, plus mean and maximum.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

namespace ValueRecordUtilities{

public static class Float <T> where T : IValueRecord<float> {

    // 移動平均と一定値による差分で、簡便的に誤差を削除する実装
    public static List<T> SmoothValuesOf(IEnumerable<T> valueRecords, float eliminateThreshold = 0.01f){
        // With 100 records the offset is 5, so a window holds up to 11 values and is clipped at
        // the ends. A record is dropped when its window mean is within the threshold of the last
        // kept record's raw value. The kept records are the originals, not averages.
        var result = new List<T>();

        if(valueRecords.Count() == 0) return result;

        var count = valueRecords.Count();

        // 5%のプラスマイナス
        var offset          = Mathf.Max(1, Mathf.RoundToInt(count / 20f));
        var averageCount = offset * 2 + 1;
        
        for(var i = 0; i < valueRecords.Count(); i++){
            var from        = Mathf.Max(0, i - offset);
            var to          = Mathf.Min(count - 1, i + offset);

            var targetValues = valueRecords.Skip(from).Take(to - from + 1).ToList();
            var average = MeanValueOf(targetValues);

            if(result.Count > 0){

                if(Mathf.Abs(result.Last().value - average) <= eliminateThreshold) continue;

            }

            result.Add(valueRecords.ElementAt(i));

        }

        // If every record after the first was dropped, the last is appended when its value
        // differs.
        if(result.Count() == 1 && valueRecords.Count() > 1){
            
            if(result.Last().value != valueRecords.Last().value){

                result.Add(valueRecords.Last());

            }

        }

        return result;

    }

    /// <summary>
    /// Empty input divides 0 by 0 and gives NaN.
    /// </summary>
    public static float MeanValueOf(IEnumerable<T> valueRecords){

        var mean = 0f;

        foreach(var record in valueRecords){

            mean += record.value;

        }

        return mean / valueRecords.Count();

    }

    public static float MaxValueOf(IEnumerable<T> valueRecords){

        // Starts at 0, so empty or all-negative input returns 0.
        var maxValue = 0f;

        foreach(var record in valueRecords){
            if(record.value > maxValue) maxValue = record.value;
        }

        return maxValue;

    }

}

}
