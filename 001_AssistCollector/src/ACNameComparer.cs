/*
 * Orders ACFile objects by Name, ignoring case, for any IComparer<ACFile> consumer.
 */
using System.Collections.Generic;

namespace AssistCollector
{
public class ACNameComparer: IComparer<ACFile>
{
	public int Compare(ACFile x, ACFile y)
	{
		return (string.Compare(x.Name, y.Name, true));
	}
}
}
