/*
 * Loads a group spec XML once, from the static constructor, into four static tables keyed by box
 * sysdesc. These tables hold a group/product pair per box, filter lists mapping group, product or
 * box names to sysdesc lists, default passwords, and default firmware names. Lookups fall back
 * when a name is absent: an "Unknown" node, a null filter, the name itself for firmware, or a
 * cached default password. Init clears and rereads every table.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace DeviceManagement
{
	/// <summary>
	/// level1 holds a box's group name and level2 its product name, as filled by ReadInXML.
	/// </summary>
	public class NodeInfo {
		public NodeInfo() {
		}

		public string level1 {
			get;
			set;
		}

		public string level2 {
			get;
			set;
		}
	}

	public static class GroupInfo {
		private static Dictionary<String, NodeInfo> treeInfo = new Dictionary<String, NodeInfo>();
		
		private static Dictionary<String, List<String>> treeInfoFilter = new Dictionary<String, List<String>>();

		private static Dictionary<String, String> passwordList = new Dictionary<String, String>();

		private static Dictionary<String, String> frwList = new Dictionary<String, String>();

		/// <summary>
		/// An unlisted description falls under "Unknown" with itself as the second level.
		/// </summary>
		public static NodeInfo GetNodeInfo(String sysdesc) {
			if (treeInfo.ContainsKey(sysdesc))
				return treeInfo[sysdesc];
			else return new NodeInfo() { level1 = "Unknown", level2 = sysdesc };
		}

		/// <summary>
		/// The "Unknown" list exists also when the spec file failed to load.
		/// </summary>
		public static void AddUnknown(String productName) {
			treeInfoFilter["Unknown"].Add(productName);
		}

		static GroupInfo() {
			Init();
		}

		public static void Init()
		{
			ReadInXML();
		}

		/// <summary>
		/// Returns the stored list itself, so AddUnknown's additions to "Unknown" show up in later
		/// calls; null for an unknown filter.
		/// </summary>
		public static List<String> GetFilterInfo(String filter)
		{
			if (treeInfoFilter.ContainsKey(filter))
				return treeInfoFilter[filter];
			else return null;
		}

		/// <summary>
		/// If neither file loads, the tables stay empty but for the "Unknown" list; a box missing
		/// sysdesc or a group missing name throws from the static constructor.
		/// </summary>
		private static void ReadInXML()
		{
			// clear data
			treeInfo.Clear();
			treeInfoFilter.Clear();
			passwordList.Clear();
			frwList.Clear();

			// First choice is a fixed folder under the common application data directory, with a
			// trailing separator before the file name.
			String spath = System.Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData)
						+ Path.DirectorySeparatorChar
								+ "Dime Manager"
								+ Path.DirectorySeparatorChar;
			XmlDocument doc = new XmlDocument();

			String path = spath + "group-spec.xml";

			try
			{
				doc.Load(path);
			}
			catch (Exception)
			{
				try
				{
					// The fallback path is relative to the current working directory.
					doc.Load("../xml/group-spec.xml");
				}
				catch (Exception)
				{
					treeInfoFilter.Add("Unknown", new List<String>());
					return;
				}
			}
			
			// A box's parent is its product and its grandparent its group, as the XPath requires,
			// so level2 gets the product name and level1 the group name.
			XmlNodeList slNodes = doc.SelectNodes("/groups/group/product/box");

			foreach (XmlNode node in slNodes)
			{

				NodeInfo info = new NodeInfo();
				String key = node.Attributes["sysdesc"].Value;
				if (node.ParentNode != null)
					info.level2 = node.ParentNode.Attributes["name"].Value;
				if (node.ParentNode.ParentNode != null)
					info.level1 = node.ParentNode.ParentNode.Attributes["name"].Value;
				// Duplicate sysdesc values across the file throw here.
				treeInfo.Add(key, info);
			}

			// The filter, password and firmware tables are filled only after a spec has loaded;
			// collectFilterInfo creates the "Unknown" list itself on this path.
			collectFilterInfo(doc);

            collectPasswordInfo(doc);

            collectFwrInfo(doc);
		}

        /// <summary>
        /// Only boxes carrying both sysdesc and frw are recorded; getDefaultFwrName falls back to
        /// the name itself for the rest.
        /// </summary>
        private static void collectFwrInfo(XmlDocument xmlDoc)
        {
            XmlNodeList box = xmlDoc.SelectNodes("/groups/group/product/box");
            foreach (XmlNode node in box)
            {
                if (node.Attributes["sysdesc"] != null && node.Attributes["frw"] != null)
                {
                     frwList.Add(node.Attributes["sysdesc"].Value,
                         node.Attributes["frw"].Value);
                }
            }       
        }
        

        /// <summary>
        /// Only boxes with both sysdesc and pwd are recorded; getDefaultPassword supplies and
        /// caches a fallback for any other name.
        /// </summary>
        private static void collectPasswordInfo(XmlDocument xmlDoc)
		{
			XmlNodeList box = xmlDoc.SelectNodes("/groups/group/product/box");
			foreach (XmlNode node in box)
			{
				if (node.Attributes["sysdesc"] != null && node.Attributes["pwd"] != null)
				{
					passwordList.Add(node.Attributes["sysdesc"].Value,
						node.Attributes["pwd"].Value);
				}
			}
		}

		/// <summary>
		/// A sysdesc without an frw entry, or any unlisted name, comes back unchanged.
		/// </summary>
		public static String getDefaultFwrName(String name) {

            string result = name;


            if (frwList.ContainsKey(name))
                return frwList[name];

            return result;
		} 


		/// <summary>
		/// A missing entry is cached with the fallback, so the warning is logged only once per
		/// name.
		/// </summary>
		public static String getDefaultPassword(String name) {
			if (passwordList.ContainsKey(name))
				return passwordList[name];

			TalnoRex.Log.DoLog(LogSource.Debug, LogType.LogWarn, "Default password for " + name + " not found");
			passwordList.Add(name, "priviza");
			return "priviza";
		}


		/// <summary>
		/// Groups, products and boxes share one dictionary; a name reused across levels keeps the
		/// list of its first, wider level.
		/// </summary>
		private static void collectFilterInfo(XmlDocument xmlDoc)
		{  
			// Starts empty and grows through AddUnknown.
			List<String> unWorkedNodes = new List<String>();
     
			treeInfoFilter.Add("Unknown", unWorkedNodes);
            
			XmlNodeList filterNodes = xmlDoc.SelectNodes("/groups/group");
                    
            foreach (XmlNode node in filterNodes)
            {
				List<String> nodeInfo = new List<String>();
				String filterName = node.Attributes["name"].Value;

				XmlNodeList devNodes = node.SelectNodes("product/box");

                collectFilterInfoBoxes(devNodes, nodeInfo);              
                treeInfoFilter.Add(filterName, nodeInfo);                
            }
            
            // A product name repeated under two groups keeps only the boxes of the first product
            // found.
            filterNodes = xmlDoc.SelectNodes("/groups/group/product");
            
			foreach (XmlNode node in filterNodes)
            {
				List<String> nodeInfo = new List<String>();
				String productName = node.Attributes["name"].Value;

				XmlNodeList devNodes = node.SelectNodes("box");

                collectFilterInfoBoxes(devNodes, nodeInfo);
                if (!treeInfoFilter.ContainsKey(productName))
                    treeInfoFilter.Add(productName, nodeInfo);
            }


			// Each box maps to a one-element list of its own sysdesc, so filtering by a single box
			// works the same way as filtering by a group.
			filterNodes = xmlDoc.SelectNodes("/groups/group/product/box");
            foreach (XmlNode node in filterNodes)
            {
                List<String> nodeInfo = new List<String>();
                String filterName = node.Attributes["sysdesc"].Value;
                nodeInfo.Add(filterName);
                if (!treeInfoFilter.ContainsKey(filterName))
                    treeInfoFilter.Add(filterName, nodeInfo);
               
            }
        }

		/// <summary>
		/// Appends sysdesc values in document order; a box lacking the sysdesc attribute throws
		/// here.
		/// </summary>
		private static void collectFilterInfoBoxes(XmlNodeList nodeList, List<String> info)
		{
			foreach (XmlNode node in nodeList)
			{

				String value = node.Attributes["sysdesc"].Value;
				
				info.Add(value);
			}			
		}
	}
}
