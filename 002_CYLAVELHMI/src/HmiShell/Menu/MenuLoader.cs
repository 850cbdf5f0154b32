using System.IO;
using System.Xml.Serialization;

namespace Cylavel.HMI.Menu
{
    /// <summary>
    /// Reads the HMI menu from hmi-menu.xml, and writes the template menu when the file is missing.
    /// </summary>
    public static class MenuLoader
    {
        /// <summary>
        /// The menu written on first use. Each screen listed here has its id in ScreenFactory.
        /// </summary>
        public static readonly HmiMenuRoot Template = new HmiMenuRoot
        {
            Id = "root",
            Label = "Home",
            Screens =
            {
            },
            Groups =
            {
                new HmiMenuGroup
                {
                    Id = "generate",
                    Label = "Generate",
                    Screens =
                    {
                        new HmiMenuScreen { Id = "GenerateScreen", Label = "Generate" },
                        new HmiMenuScreen { Id = "GenerateScreenT703", Label = "Generate T703" },
                    },
                },
                new HmiMenuGroup
                {
                    Id = "sequences",
                    Label = "Sequences",
                    Screens =
                    {
                    },
                },
                new HmiMenuGroup
                {
                    Id = "calibration",
                    Label = "Calibration",
                    Screens =
                    {
                    },
                },
                new HmiMenuGroup
                {
                    Id = "io",
                    Label = "Inputs/Outputs",
                    Screens =
                    {
                    },
                },
                new HmiMenuGroup
                {
                    Id = "configuration",
                    Label = "Configuration",
                    Screens =
                    {
                    },
                },
                new HmiMenuGroup
                {
                    Id = "system",
                    Label = "System",
                    Screens =
                    {
                    },
                },
                new HmiMenuGroup
                {
                    Id = "usb",
                    Label = "USB",
                    Screens =
                    {
                    },
                },
                new HmiMenuGroup
                {
                    Id = "datalog",
                    Label = "Data Log",
                    Screens =
                    {
                    },
                },
                new HmiMenuGroup
                {
                    Id = "service",
                    Label = "Service",
                    Screens =
                    {
                    },
                },
            },
        };

        public static HmiMenuRoot ReadMenuFromXml(string path)
        {
            using (StreamReader reader = new StreamReader(path))
            {
                return (HmiMenuRoot)new XmlSerializer(typeof(HmiMenuRoot)).Deserialize(reader);
            }
        }

        public static void WriteTemplateMenuToXml(string path)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
            using (StreamWriter writer = new StreamWriter(path))
            {
                new XmlSerializer(typeof(HmiMenuRoot)).Serialize(writer, Template);
            }
        }
    }
}
