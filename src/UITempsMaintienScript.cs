using UnityEngine;
using UnityEngine.UI;

public class UITempsMaintienScript : MonoBehaviour
{
    Image m_image;
    [SerializeField] Gradient m_gradient;

    // Start is called before the first frame update
    void Start()
    {
        m_image = GetComponent<Image>();
    }

    // Update is called once per frame
    void Update()
    {
        // The gauge shows the hold ratio only when IsOver is true, and is empty otherwise.
        SetTempsMaintien(ExerciceManager.Instance.IsOver() ? ExerciceManager.Instance.GetRatioMaintien() : 0);
    }

    public void SetTempsMaintien(float ratio)
    {
        ratio = Mathf.Clamp01(ratio);

        m_image.fillAmount = ratio;
        m_image.color = m_gradient.Evaluate(ratio);
    }
}
