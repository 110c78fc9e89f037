/*
 * Checks the parameter store. ParametersManager looks parameters up by id in its list through
 * static calls, and the slider and dropdown types round-trip through JSON strings. The first test
 * resets the player loop and clears ParametersManager.instance, so the manager added there is the
 * one the static calls reach.
 */
using System;
using LorreNix.Parameters;
using UnityEngine;
using Xunit;

public class ParametersTests
{
    [Fact]
    public void ManagerFindsParametersByIdAndAnswersUnknownIds()
    {
        PlayerLoop.Reset();
        ParametersManager.instance = null;
        var manager = new GameObject("parameters").AddComponent<ParametersManager>();
        // Two entries share the id speed. Lookups return the first of them, and ids match
        // case-sensitively.
        manager.parameters.Add(new Parameter { parameterID = "speed", valueFloat = 1.5f, valueInt = 3 });
        manager.parameters.Add(new Parameter { parameterID = "speed", valueFloat = 9 });

        Assert.True(ParametersManager.Exists("speed"));
        Assert.False(ParametersManager.Exists("Speed"));
        Assert.Equal(1.5f, ParametersManager.GetParameter_Float("speed"));
        Assert.Equal(1.5f, (float)ParametersManager.GetParameter<float>("speed"));
        Assert.Equal(3, (int)ParametersManager.GetParameter<int>("speed"));
        // A type with no matching field, double here, gives null.
        Assert.Null(ParametersManager.GetParameter<double>("speed"));
        ParametersManager.SetParameter("speed", "fast");
        Assert.Equal("fast", ParametersManager.GetParameter_String("speed"));

        // Setting an unknown id changes nothing, and reads give defaults: 0, or null for
        // references. GetParameter<int> throws because a null result cannot be unboxed to int.
        ParametersManager.SetParameter("missing", 4);
        Assert.Equal(0, ParametersManager.GetParameter_Int("missing"));
        Assert.Null(ParametersManager.GetParameter_Slider("missing"));
        Assert.Null(ParametersManager.GetParameter<Parameter>("missing"));
        Assert.Throws<NullReferenceException>(() => ParametersManager.GetParameter<int>("missing"));
    }

    [Fact]
    public void ParametersGoToJsonAndBackAndMalformedJsonGivesNull()
    {
        var slider = new SliderParameter { MinValue = -1, MaxValue = 4, DiscreteSteps = true, Value = 2.5f, Coefficient = 10 };
        // Every slider field survives the round trip, and text that is not JSON gives null.
        SliderParameter sliderBack = SliderParameter.FromSerialiezedObject(SliderParameter.ToSerialiezedObject(slider));
        Assert.Equal((-1f, 4f, true, 2.5f, 10f), (sliderBack.MinValue, sliderBack.MaxValue, sliderBack.DiscreteSteps, sliderBack.Value, sliderBack.Coefficient));
        Assert.Null(SliderParameter.FromSerialiezedObject("{ not json"));

        var dropdown = new DropdownParameter { value = 1 };
        var term = new TranslatedTermList();
        term.translatedTerms.Add(new TranslatedTerm { language = "French", translation = "Facile" });
        dropdown.dropdownElements.Add(term);
        DropdownParameter dropdownBack = DropdownParameter.FromSerialiezedObject(dropdown.ToSerialiezedObject());
        Assert.Equal(1, dropdownBack.value);
        // Options are read in the requested language, and an element with no translation in it
        // gives an empty string.
        Assert.Equal(new[] { "Facile" }, dropdownBack.GetDropdownOptions("French"));
        Assert.Equal(new[] { "" }, dropdownBack.GetDropdownOptions("English"));
        Assert.Null(DropdownParameter.FromSerialiezedObject("[1, 2"));
    }

    [Fact]
    public void SuffixesFollowTheEnumAndAnUnknownOneIsEmpty()
    {
        // NONE gives a single space. A value outside the enum gives an empty string in both the
        // static and the instance form.
        Assert.Equal(" ", Parameter.GetSuffixe(Parameter.Suffixe.NONE));
        Assert.Equal("%", Parameter.GetSuffixe(Parameter.Suffixe.PERCENTAGE));
        Assert.Equal("UA", new Parameter { parameterSuffixe = Parameter.Suffixe.UNITE_ARBITRAIRE }.GetSuffixe());
        Assert.Equal("", Parameter.GetSuffixe((Parameter.Suffixe)42));
        Assert.Equal("", new Parameter { parameterSuffixe = (Parameter.Suffixe)42 }.GetSuffixe());
    }
}
