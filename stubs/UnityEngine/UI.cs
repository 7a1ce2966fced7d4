// Stand-in for the Unity engine's UI: texts and images keep their values, and each change is
// reported as a line of what the player would see.
namespace UnityEngine.UI
{
    public class Text : Component
    {
        string value;

        public string text
        {
            get => value;
            set
            {
                this.value = value;
                Engine.Inform(this, "text \"" + value?.Replace("\n", "\\n") + "\"");
            }
        }
    }

    public class Image : Component
    {
        Sprite image;
        Color tint = new Color(1, 1, 1, 1);

        public Sprite sprite
        {
            get => image;
            set
            {
                image = value;
                Engine.Inform(this, "sprite " + value);
            }
        }

        public Color color
        {
            get => tint;
            set
            {
                tint = value;
                Engine.Inform(this, "color " + value);
            }
        }
    }
}
