// Stand-in for UnityEngine.UI's Image and ScrollRect: they keep what the game sets; nothing is drawn.
namespace UnityEngine.UI
{
    public class Image : MonoBehaviour
    {
        public enum Type
        {
            Simple,
            Filled
        }

        [SerializeField] private Type typeField;
        [SerializeField] private Sprite spriteField;
        [SerializeField] private Color colorField = Color.white;
        [SerializeField] private float fillAmountField = 1f;

        public Sprite sprite
        {
            get { return spriteField; }
            set { spriteField = value; }
        }

        public Color color
        {
            get { return colorField; }
            set { colorField = value; }
        }

        public Type type
        {
            get { return typeField; }
            set { typeField = value; }
        }

        /// <summary>
        /// Kept between 0 and 1, as Unity keeps it.
        /// </summary>
        public float fillAmount
        {
            get { return fillAmountField; }
            set { fillAmountField = Mathf.Clamp01(value); }
        }

        public RectTransform rectTransform => (RectTransform)transform;

        internal override void OnAttached()
        {
            gameObject.EnsureRectTransform();
        }
    }

    public class ScrollRect : MonoBehaviour
    {
        [SerializeField] private float verticalPosition = 1f;

        public float verticalNormalizedPosition
        {
            get { return verticalPosition; }
            // The value is only stored; Unity's ScrollRect moves its content to match and derives
            // the value from the content's position.
            set { verticalPosition = Mathf.Clamp01(value); }
        }

        internal override void OnAttached()
        {
            gameObject.EnsureRectTransform();
        }
    }
}
