// Stand-in for the touch-joystick asset's input class, which no registry serves: it holds the
// axis values by name.
using System.Collections.Generic;

public static class ETCInput
{
	static Dictionary<string, float> axes = new Dictionary<string, float> ();

	public static void ResetAxis (string axisName)
	{
		axes [axisName] = 0;
	}
}
