/*
 * Exposes one shared TraceSwitch named global whose level starts at Off.
 */
using System.Diagnostics;

internal class LDTraceSwitch
{
	public static TraceSwitch GlobalSwitch;

	static LDTraceSwitch()
	{
		GlobalSwitch = new TraceSwitch("global", "");
		GlobalSwitch.Level = TraceLevel.Off;
	}

	public LDTraceSwitch()
	{
	}
}
