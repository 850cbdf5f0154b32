/*
 * Holds, for one digital-output target, the source tag it follows and whether its value is
 * inverted; the mapping file uses it as the dictionary value keyed by target name.
 */
namespace Cylavel.Library.DigitalOutput
{
    public class DigitalOutputTagProperties
    {
        private string sourceTagName;
        private bool invert;

        public DigitalOutputTagProperties() : this("", false) { }

        public DigitalOutputTagProperties(string sourceTagName, bool invert)
        {
            this.sourceTagName = sourceTagName;
            this.invert = invert;
        }

        public string SourceTagName
        {
            get { return sourceTagName; }
            set { sourceTagName = value; }
        }

        public bool Invert
        {
            get { return invert; }
            set { invert = value; }
        }
    }
}
