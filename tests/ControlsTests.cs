/*
 * Tests for the game's UI control scripts, run on the UnityEngine stubs outside the engine. Each
 * test builds its objects by hand (or through Play.Start), sets private fields by name through
 * Scene.Set, then drives the control through its setters or PlayerLoop.Frame. Raised values are
 * collected in lists, so each asserted array also proves which calls raised nothing.
 */
using System.Collections.Generic;
using System.Linq;
using LorreNix.Parameters;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ControlsTests
{
    /// <summary>
    /// Field names are passed as strings, so they must match the fields declared on the block.
    /// </summary>
    static T Block<T>(float min, float max) where T : SliderBlockV2
    {
        PlayerLoop.Reset();
        var gameObject = new GameObject("block");
        T block = gameObject.AddComponent<T>();
        // AddComponent on an active object runs Awake at once, so the block's Awake has already
        // run before these fields are set.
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

        // With max 8, 9 is clamped to 8 and raised; the second 8 changes nothing and raises
        // nothing; 2.5 is in range and raised.
        block.RawValue = 9;
        block.RawValue = 8;
        block.RawValue = 2.5f;

        Assert.Equal(new[] { 8f, 2.5f }, raised);
        Assert.Equal(2.5f, block.GetComponent<Slider>().value);
        // A new Slider's maxValue is 1, so 8 shows that the block pushed its own max onto it.
        Assert.Equal(8f, block.GetComponent<Slider>().maxValue);
    }
}

public class UIControlsTests
{
    [Fact]
    public void OffsetSliderFillsTheSideOfTheOffsetThatTheValueIsOn()
    {
        Scene scene = Play.Start();
        var effort = (OffsetSliderBlock)scene.Sliders["effort"];

        // The asserted anchors fit a range of -100 to 100 with the offset at 0: -50 maps to
        // (-50+100)/200 = 0.25, the left fill's start, and 50 maps to 0.75, the right fill's end.
        scene.Move("effort", -50);
        Assert.True(effort.leftFill.gameObject.activeSelf);
        Assert.False(effort.rightFill.gameObject.activeSelf);
        Assert.Equal(0.25f, effort.leftFill.anchorMin.x);

        scene.Move("effort", 50);
        Assert.False(effort.leftFill.gameObject.activeSelf);
        Assert.True(effort.rightFill.gameObject.activeSelf);
        Assert.Equal(0.75f, effort.rightFill.anchorMax.x);

        // The listener is added after the two earlier moves, so only the move to 150 counts, and
        // it arrives clamped to 100.
        var raised = new List<float>();
        effort.OnValueChanged.AddListener(raised.Add);
        scene.Move("effort", 150);
        Assert.Equal(new[] { 100f }, raised);

        // With Max at 50, 0 sits at (0+100)/150 = 2/3, where the left fill ends and the right fill
        // begins.
        effort.Max = 50;
        Assert.Equal(2 / 3f, effort.leftFill.anchorMax.x, 4);
        Assert.Equal(2 / 3f, effort.rightFill.anchorMin.x, 4);
    }

    static GameObject Button(string name)
    {
        var button = new GameObject(name);
        button.AddComponent<Image>();
        var label = new GameObject("label");
        label.transform.SetParent(button.transform, false);
        label.AddComponent<Text>();
        return button;
    }

    [Fact]
    public void SwitchRecoloursItsButtonsAndRaisesOnlyRealChanges()
    {
        PlayerLoop.Reset();
        Switch toggle = new GameObject("switch").AddComponent<Switch>();
        GameObject on = Button("on"), off = Button("off");
        Scene.Set(toggle, "m_onButton", on);
        Scene.Set(toggle, "m_offButton", off);
        Scene.Set(toggle, "m_selectColor", Color.green);
        Scene.Set(toggle, "m_unselectColor", Color.red);
        var raised = new List<bool>();
        toggle.m_changeStatusEvent.AddListener(raised.Add);

        // SetState(false) raises nothing, so a new switch starts off; true raises once and the
        // repeated true raises nothing.
        toggle.SetState(false);
        toggle.SetState(true);
        toggle.SetState(true);

        Assert.Equal(new[] { true }, raised);
        // On each button, one channel is enough to tell green from red: the on button's g and the
        // off button's r must be 1, and both are 0 in the other colour.
        Assert.Equal(Color.green.g, on.GetComponent<Image>().color.g);
        Assert.Equal(Color.red.r, off.GetComponent<Image>().color.r);
    }

    [Fact]
    public void UIEnablerSwitchesItsElementsLooks()
    {
        PlayerLoop.Reset();
        UIEnabler enabler = new GameObject("enabler").AddComponent<UIEnabler>();
        Button button = new GameObject("button").AddComponent<Button>();
        Image fill = new GameObject("fill").AddComponent<Image>();
        Text text = new GameObject("text").AddComponent<Text>();
        enabler.selectables.Add(button);
        // The null entry must be skipped without an exception when Interactable is set.
        enabler.selectables.Add(null);
        enabler.fillImages.Add(fill);
        enabler.texts.Add(text);

        enabler.Interactable = false;
        Assert.False(button.interactable);
        Assert.Equal(enabler.fillColorDisabled.r, fill.color.r);
        Assert.Equal(enabler.textColorDisabled.g, text.color.g);

        enabler.Interactable = true;
        Assert.True(button.interactable);
        Assert.Equal(enabler.fillColor.g, fill.color.g);
    }

    [Fact]
    public void DropdownBlockKeepsItsParameterAndTheManagerInStep()
    {
        PlayerLoop.Reset();
        var parameter = new Parameter { parameterID = "mode", parameterType = Parameter.ParameterType.DROPDOWN, valueDropdown = new DropdownParameter { value = 1 } };
        foreach (var (english, french) in new[] { ("Easy", "Facile"), ("Hard", "Difficile") })
        {
            var term = new TranslatedTermList();
            term.translatedTerms.Add(new TranslatedTerm { language = "English", translation = english });
            term.translatedTerms.Add(new TranslatedTerm { language = "French", translation = french });
            parameter.valueDropdown.dropdownElements.Add(term);
        }
        new GameObject("parameters").AddComponent<ParametersManager>().parameters.Add(parameter);
        var gameObject = new GameObject("dropdown");
        Dropdown dropdown = gameObject.AddComponent<Dropdown>();
        DropdownBlock block = gameObject.AddComponent<DropdownBlock>();
        // These fields are set after the block's Awake, so the options and value are first
        // expected after the frame below.
        block.Dropdown_AttachedDropdown = dropdown;
        block.parameterName = "mode";
        block.controlledByParameterManager = true;
        var raised = new List<int>();
        block.OnValueChanged.AddListener(raised.Add);

        PlayerLoop.Frame(0.1f);
        // The options show the English texts, and the dropdown takes value 1 from the parameter.
        Assert.Equal(new[] { "Easy", "Hard" }, dropdown.options.Select(o => o.text));
        Assert.Equal(1, dropdown.value);
        Assert.Equal(1, parameter.valueDropdown.value);

        // A change made on the dropdown reaches the manager's parameter on the next frame.
        dropdown.value = 0;
        PlayerLoop.Frame(0.1f);
        Assert.Equal(0, ParametersManager.GetParameter_Dropdown("mode").value);

        // A change made on the parameter reaches the dropdown on the next frame.
        parameter.valueDropdown.value = 1;
        PlayerLoop.Frame(0.1f);
        Assert.Equal(1, dropdown.value);
        // One value is raised per sync: 1 from the first frame, 0 from the dropdown change, 1 from
        // the parameter change.
        Assert.Equal(new[] { 1, 0, 1 }, raised);
    }
}
