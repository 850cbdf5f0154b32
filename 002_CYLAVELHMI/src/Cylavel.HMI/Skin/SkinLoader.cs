/*
 * Reads and writes a whole HmiSkin as XML with XmlSerializer, passing the nested skin classes as
 * extra known types, and each call builds its own serializer. The Stream overloads dispose their
 * reader or writer, which also closes the caller's stream, so that stream cannot be used after the
 * call.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using Cylavel.HMI.Skin.Controls;

namespace Cylavel.HMI.Skin
{
    public class SkinLoader
    {
        public static readonly string XmlNamespace = "http://www.vendor.example/skins/v1/hmi-skin-definition/";

        static Type[] SkinTypes = new Type[] 
        { 
            typeof(HmiShellSkin), typeof(HmiScreenSkin), typeof(HmiMenuSkin), typeof(HmiChartScreenSkin),
            typeof(HmiBoxSkin), typeof(HmiButtonSkin), typeof(HmiChartSkin), typeof(HmiListSkin), typeof(HmiPanelSkin), typeof(HmiTextSkin), typeof(HmiWidgetSkin)
        };

        /// <summary>
        /// Malformed XML, or a root element that does not match HmiSkin, makes Deserialize throw
        /// InvalidOperationException; a missing file throws FileNotFoundException from
        /// StreamReader.
        /// </summary>
        public static HmiSkin ReadSkinFromXml(string path)
        {
            using (StreamReader reader = new StreamReader(path))
            {
                XmlSerializer serializer = new XmlSerializer(typeof(HmiSkin), SkinTypes);
                return serializer.Deserialize(reader) as HmiSkin;
            }
        }

        public static HmiSkin ReadSkinFromXml(Stream s)
        {
            using (StreamReader reader = new StreamReader(s))
            {
                XmlSerializer serializer = new XmlSerializer(typeof(HmiSkin), SkinTypes);
                return serializer.Deserialize(reader) as HmiSkin;
            }
        }

        public static void WriteSkinToXml(HmiSkin skin, string path)
        {
            // StreamWriter(path) creates or overwrites the file and writes UTF-8, flushing when
            // disposed.
            using (StreamWriter writer = new StreamWriter(path))
            {
                XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
                // Only declares the hmi prefix on the root element; HmiSkin has no XML namespace
                // attribute, so the root is written without a namespace and reading does not
                // require one.
                ns.Add("hmi", XmlNamespace);
                XmlSerializer serializer = new XmlSerializer(typeof(HmiSkin), SkinTypes);
                serializer.Serialize(writer, skin, ns);
            }
        }

        public static void WriteSkinToXml(HmiSkin skin, Stream s)
        {
            using (StreamWriter writer = new StreamWriter(s))
            {
                XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
                ns.Add("hmi", XmlNamespace);
                XmlSerializer serializer = new XmlSerializer(typeof(HmiSkin), SkinTypes);
                serializer.Serialize(writer, skin, ns);
            }
        }
    }
}
