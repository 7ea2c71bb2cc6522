using System.Collections.Generic;
using System.Xml;

namespace Dime
{
    /// <summary>
    /// What the image reader reports of a firmware image file: its type, the box it is for and
    /// its components with their versions, from
    /// &lt;images&gt;&lt;image type="" box=""&gt;&lt;component name="" version=""/&gt;&lt;/image&gt;&lt;/images&gt;.
    /// </summary>
    public class BlupInfo
    {
        public class BlupComponentInfo
        {
            public string name;
            public string version;
        }

        public string type;
        public string box;
        public List<BlupComponentInfo> blupComponents = new List<BlupComponentInfo>();

        /// <summary>
        /// One entry for each image; null when the text is no such XML.
        /// </summary>
        public static List<BlupInfo> ParseXmlResponse(string xml)
        {
            XmlDocument doc = new XmlDocument();
            try
            {
                doc.LoadXml(xml);
            }
            catch (XmlException)
            {
                return null;
            }
            List<BlupInfo> images = new List<BlupInfo>();
            foreach (XmlElement image in doc.SelectNodes("//image"))
            {
                BlupInfo info = new BlupInfo { type = image.GetAttribute("type"), box = image.GetAttribute("box") };
                foreach (XmlElement component in image.SelectNodes("component"))
                    info.blupComponents.Add(new BlupComponentInfo { name = component.GetAttribute("name"), version = component.GetAttribute("version") });
                images.Add(info);
            }
            return images;
        }
    }
}
