using System.Runtime.CompilerServices;
using UnityEngine;

public class ScreenScaler : MonoBehaviour
{
	public Vector2 OverrideRes;
	public bool Override;

    // Start is called before the first frame update
    void Start()
    {
		// Reads the primary monitor size through Windows Forms.
		var res = System.Windows.Forms.Screen.PrimaryScreen.Bounds;
		var width = res.Width;
		var height = res.Height;

		// Full screen at native size, or windowed at OverrideRes truncated to whole pixels.
		if (!Override)
		{
            Screen.SetResolution(width, height, true);
        }
        else
		{
			Screen.SetResolution((int)OverrideRes.x, (int)OverrideRes.y, false);
		}
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
