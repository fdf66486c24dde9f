/*
 * Orders ACFile objects by ascending Size using Size's own CompareTo.
 */
using System.Collections.Generic;

namespace AssistCollector
{
public class ACSizeComparer: IComparer<ACFile>
{
	public int Compare(ACFile x, ACFile y)
	{
		return x.Size.CompareTo(y.Size);
	}
}
}
