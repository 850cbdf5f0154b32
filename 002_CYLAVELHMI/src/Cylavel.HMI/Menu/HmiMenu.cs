using System.Collections.Generic;
using System.Xml.Serialization;
using Cylavel.HMI.Controls;

namespace Cylavel.HMI.Menu
{
    /// <summary>
    /// An entry of the HMI menu (hmi-menu.xml): a screen or a group of entries.
    /// </summary>
    public class HmiMenuItem
    {
        /// <summary>Key of the screen in ScreenFactory ("home..." = home screen, "statuslog" = status screen).</summary>
        [XmlAttribute]
        public string Id;

        [XmlAttribute]
        public string Label;

        /// <summary>Lowest access level that lists the entry.</summary>
        [XmlAttribute]
        public HmiSecurityAccess.Level Access = HmiSecurityAccess.Level.Zero;

        /// <summary>INST_MODE values for which the entry is hidden.</summary>
        [XmlElement("DisallowedMode")]
        public List<string> DisallowedModes = new List<string>();

        /// <summary>
        /// XmlSerializer skips this, so in a menu just read by ReadMenuFromXml every Parent is
        /// null.
        /// </summary>
        [XmlIgnore]
        public HmiMenuGroup Parent { get; set; }

        public HmiSecurityAccess.Level GetAccessLevel()
        {
            return Access;
        }
    }

    public class HmiMenuScreen : HmiMenuItem
    {
        /// <summary>The screen made for this entry; null when the factory knows no such id.</summary>
        [XmlIgnore]
        public HmiScreen Screen { get; set; }
    }

    public class HmiMenuGroup : HmiMenuItem
    {
        /// <summary>
        /// Written as bare repeated Screen elements, then Group elements, with no wrapper. Because
        /// each kind has its own list, their relative order in a file is not kept on reading.
        /// </summary>
        [XmlElement("Screen")]
        public List<HmiMenuScreen> Screens = new List<HmiMenuScreen>();

        [XmlElement("Group")]
        public List<HmiMenuGroup> Groups = new List<HmiMenuGroup>();
    }

    /// <summary>
    /// The file's root element must be named Menu, or reading fails.
    /// </summary>
    [XmlRoot("Menu")]
    public class HmiMenuRoot : HmiMenuGroup
    {
    }
}
