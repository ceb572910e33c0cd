/*
 * Drives a health bar image. scaleX is set from outside; it stretches the fill child horizontally
 * and blends the fill's color from red toward _color. The display property shows or hides the bar
 * and its fill. While display is on, FixedUpdate reapplies scale and color every physics step and
 * keeps the bar active. FloatTextInfo is a separate plain record of a text element, a position and
 * two time values.
 */
using UnityEngine;
using UnityEngine.UI;

namespace JalriTec
{
    public class FloatTextInfo
    {
        public Text textui;
        public Vector3 position;
        public float time;
        public float timer;
    }

    public class HealthUI : MonoBehaviour
    {

        public Image m_Image;
        public Image childImage;
        public Color _color = Color.yellow;

        private bool m_display = true;
        private Camera mainCam;
        private Vector3 m_debugDisplayPosition;

        [HideInInspector]
        public float scaleX = 1;

        public bool display
        {
            get
            {
                return m_display;
            }
            set
            {
                // Without m_Image the flag stays unchanged, so setting display before an image is
                // assigned has no effect.
                if (!m_Image)
                {
                    Debug.LogError("object cannot be null < " + ToString() + ">");
                    return;
                }
                m_display = value;
                if (childImage != null) {
                    childImage.enabled = value;
                }
                m_Image.gameObject.SetActive(value);
            }
        }

        public bool visible { get; set; }

        bool createUI()
        {
            GameObject healthBar = (GameObject)Instantiate(Resources.Load("HealthUI"));
            if (!healthBar)
            {
                Debug.LogError("cannot find object 'Resources/HealthUI' -  < " + ToString() + ">");
            }

            m_Image = healthBar.GetComponent<Image>();
            GameObject fill = m_Image.gameObject.transform.GetChild(0).gameObject;
            childImage = fill.GetComponent<Image>();
            if (!m_Image)
            {
                Debug.LogError("cannot find component 'UnityEngine.UI.Image' -  < " + ToString() + ">");
            }
            return true;
        }

        void Start()
        {
            // The camera is taken from the children of the SmoothFollow2 object. If no such object
            // exists, mainCam stays null.
            var smooth = FindObjectOfType<SmoothFollow2>();
            if (smooth)
            {
                mainCam = smooth.gameObject.GetComponentInChildren<Camera>();
            }
        }

        void FixedUpdate()
        {
            if (!m_Image)
            {
                return;
            }
            if (!m_display)
            {
                return;
            }

            // scaleX is clamped below at zero but not above. Color.Lerp clamps its factor, so 0.5
            // gives a half-width fill colored halfway between red and _color.
            scaleX = Mathf.Max(0, scaleX);

            // update
            childImage.transform.localScale = new Vector3(scaleX, 1, 1);
            childImage.color = Color.Lerp(Color.red, _color, scaleX);

            visible = true;
            m_Image.gameObject.SetActive(visible);
            childImage.enabled = visible;
        }
    }
}
