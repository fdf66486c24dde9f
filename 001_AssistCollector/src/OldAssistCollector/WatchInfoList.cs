/*
 * Holds display-name, extension and minimum-size entries, which are read as a list from an XML
 * file after a check that throws FileNotFoundException with a resource message.
 */
using System;
using System.Collections.Generic;

namespace OldAssistCollector {
	[Serializable]
	public class WatchInfo {
		public string DisplayName { get; set; }
		public string Extension { get; set; }
		public int LowerLimitSize { get; set; }
	}

	public class WatchInfoList : List<WatchInfo> {
		public static WatchInfoList Read(string filePath) {
			if (!System.IO.File.Exists(filePath))
				throw new System.IO.FileNotFoundException(string.Format(AssistCollector.ResMgr.Msgs.M0000C, filePath));
			return ACCom.ComFunc.ReadXML<WatchInfoList>(filePath); 
		}
	}
}
