using System.Collections.Generic;
using LorreNix.Parameters;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ControlsTests
{
    static T Block<T>(float min, float max) where T : SliderBlockV2
    {
        PlayerLoop.Reset();
        var gameObject = new GameObject("block");
        T block = gameObject.AddComponent<T>();
        Scene.Set(block, "slider", gameObject.AddComponent<Slider>());
        Scene.Set(block, "min", min);
        Scene.Set(block, "max", max);
        return block;
    }

    [Fact]
    public void SliderBlockClampsAndRaisesOnlyRealChanges()
    {
        SliderBlockV2 block = Block<SliderBlockV2>(0, 8);
        var raised = new List<float>();
        block.OnValueChanged.AddListener(raised.Add);

        block.RawValue = 9;
        block.RawValue = 8;
        block.RawValue = 2.5f;

        Assert.Equal(new[] { 8f, 2.5f }, raised);
        Assert.Equal(2.5f, block.GetComponent<Slider>().value);
        Assert.Equal(8f, block.GetComponent<Slider>().maxValue);
    }
}
