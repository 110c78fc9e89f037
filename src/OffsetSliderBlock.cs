/*
 * Extends the slider block with a neutral offset point and two fill rectangles. When the value is
 * below the offset, the left fill is drawn from the value to the offset; when it is above, the
 * right fill is drawn from the offset to the value. The offset is stored as a value and turned
 * into a 0 to 1 position along Min..Max, which anchors the inner edge of both fills. Each value
 * change moves the outer edge of the fill that is shown. Changing Min, Max or the offset
 * re-anchors both fills and redraws them.
 */
using UnityEngine;
using LorreNix.Parameters;

public class OffsetSliderBlock : SliderBlockV2
{
	[Tooltip("The default neutral value of the slider.")]
	[SerializeField] private float _offsetValue = 0.0f;
	/// <summary>
	/// Position of the offset between Min and Max as a 0 to 1 ratio, recomputed whenever the range
	/// or the offset changes.
	/// </summary>
	private float _offsetPercentage;

	[Tooltip("The left-part fill of the slider.")]
	public RectTransform leftFill;
	[Tooltip("The right-part fill of the slider.")]
	public RectTransform rightFill;

	public float offsetValue
	{
		get { return _offsetValue; }
		set
		{
			// Clamped to the current range, so an offset outside Min..Max sits at one end of the
			// slider.
			_offsetValue = Mathf.Clamp(value, Min, Max);
			RecomputeOffsetPercentage();
		}
	}

	void Start()
	{
		UpdateAspectFromValue(Value);
	}

	/// <summary>
	/// With Min 0, Max 10, offset 5 and value 2, the ratio 0.2 becomes the left fill's anchorMin.x,
	/// so that fill spans from 0.2 to the offset at 0.5. A value equal to the offset hides both
	/// fills.
	/// </summary>
	public virtual void UpdateAspectFromValue(float value)
    {
		if (value < offsetValue)
        {
			rightFill.gameObject.SetActive(false);

			// Left-part
			float ratio = Mathf.InverseLerp(Min, Max, value);
			leftFill.anchorMin = new Vector2(ratio, leftFill.anchorMin.y);

		}
		else if (value > offsetValue)
        {
			leftFill.gameObject.SetActive(false);

			// Right-part
			float ratio = Mathf.InverseLerp(Min, Max, value);
			rightFill.anchorMax = new Vector2(ratio, rightFill.anchorMax.y);
		}
        else
        {
			leftFill.gameObject.SetActive(false);
			rightFill.gameObject.SetActive(false);
		}

		// These two calls set visibility after every branch, so the active state of each fill
		// always matches its comparison with the offset.
		leftFill.gameObject.SetActive(value < offsetValue);
		rightFill.gameObject.SetActive(value > offsetValue);
	}

    #region Base class Overrides
    /// <summary>
    /// Value accessor.
    /// Has a built-in clamping function.
    /// </summary>
    public new float RawValue
	{
		get { return value; }
		set
		{
			var nValue = Mathf.Clamp(value, Min, Max);

			// Returning on an unchanged clamped value skips the slider refresh, the OnValueChanged
			// event and the redraw, so writing the same value every frame fires no event.
			if (this.value == nValue) return;
			this.value = nValue;

			ApplySliderParameters();
			OnValueChanged.Invoke(this.value);

			// Special
			UpdateAspectFromValue(this.value);
		}
	}

	/// <summary>
	/// Minimum value accessor.
	/// </summary>
	public new float Min
	{
		get { return min; }
		set
		{
			min = value;
			ApplySliderParameters();

			// Changing the range moves the offset's relative position, so the fill anchors are
			// recomputed; the stored offset itself is not clamped again here.
			RecomputeOffsetPercentage();
		}
	}

	/// <summary>
	/// Maximum value accessor.
	/// </summary>
	public new float Max
	{
		get { return max; }
		set
		{
			max = value;
			ApplySliderParameters();

			RecomputeOffsetPercentage();
		}
	}

    protected virtual void RecomputeOffsetPercentage()
    {
		_offsetPercentage = Mathf.InverseLerp(Min, Max, _offsetValue);

		leftFill.anchorMax = new Vector2(_offsetPercentage, leftFill.anchorMax.y);
		rightFill.anchorMin = new Vector2(_offsetPercentage, rightFill.anchorMin.y);

		UpdateAspectFromValue(Value);
	}

    private void OnValidate()
    {
		// Runs in the editor when serialized fields change, keeping the offset inside the range
		// and the fills aligned with it.
		_offsetValue = Mathf.Clamp(_offsetValue, Min, Max);
		RecomputeOffsetPercentage();
	}
    #endregion
}
