using System;
using System.IO;
using UnityEngine;
using System.Diagnostics;
using UnityEngine.UI;
using UnityEngine.Assertions;
using System.Runtime.InteropServices;
using WindowsInput;
using WindowsInput.Native;
using Debug = UnityEngine.Debug;

public class PDFControl : MonoBehaviour
{
	private string SumatraLoc;
	public IntPtr PdfWindow;
	private Process pdfProc = null;
	public RectTransform pdfRect;

	[DllImport("user32.dll")]
	private static extern int SetWindowPos(IntPtr hwnd, int hwndInsertAfter, int x, int y, int cx, int cy, int uFlags);

	[DllImport("user32.dll")]
	static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);


	private string AbsLoc = @"C:\Case\Apps\bin\Goblin\";
	void Start()
	{
		GlobalInput.OnKeyPress += OnGlobalKeyPress;
		if (Application.isEditor)
			SumatraLoc = Path.Combine(AbsLoc, "SumatraPDF.exe");
		else
			SumatraLoc = LifetimeManager.instance.GetLocalFilePath("SumatraPDF.exe");    
	}

	void OnDestroy()
	{
		GlobalInput.OnKeyPress -= OnGlobalKeyPress;
	}

	void OnGlobalKeyPress(System.Windows.Forms.Keys k)
	{

		if (k == System.Windows.Forms.Keys.Z)
		{
			OpenPDF(LifetimeManager.instance.GetLocalFilePath("HarpyEagle.pdf"));
			Debug.Log(PdfWindow.ToInt32());
		}
	}

	public void OpenPDF(string pdfName)
	{
		var pdfPath = Path.Combine(Application.streamingAssetsPath, pdfName);
		SpawnPDF(pdfPath, pdfName);
		Debug.Log(PdfWindow.ToString());
	}

	void SpawnPDF(string pdfPath, string BaseName)
	{
		// Only one viewer runs at a time; a still running earlier one is killed first.
		if (pdfProc != null && !pdfProc.HasExited)
			pdfProc.Kill();

		ProcessStartInfo pi = new ProcessStartInfo();
		pi.Arguments = "\"" + pdfPath + "\"";
		pi.FileName = SumatraLoc;
		pdfProc = Process.Start(pi);
		pdfProc.WaitForInputIdle();

		Debug.Log("Opening " + BaseName);

		// If several windows match, the last one listed wins; if none match, the previous handle
		// is kept.
		var windows = WindowManager.instance.GetWindowsThatContain(Path.GetFileName(BaseName));
		foreach (var w in windows)
		{
			PdfWindow = w;
		}
	}

	private void OnApplicationQuit()
	{
		try
		{
			if (pdfProc != null)
				pdfProc.Kill();
		}
		catch (Exception)
		{

		}

	}

	void Update()
	{
		// A zero handle means no viewer window has been found yet, so placement is skipped.
		if (PdfWindow == IntPtr.Zero) return;


		// Show command 5 shows the window and 0 hides it, so the viewer follows the panel's
		// visibility.
		if (pdfRect.gameObject.activeInHierarchy) ShowWindow(PdfWindow, 5);
		else ShowWindow(PdfWindow, 0);

		Rect rect = RectTransformToScreenSpace(pdfRect);

		// Unity screen y grows upward while Win32 y grows downward, so the rect is flipped: on a
		// 1080 high screen a rect at y 100 with height 200 lands at 780.
		rect.y = Screen.height - rect.y - rect.height;

		SetWindowPos(PdfWindow, 0, (int)rect.xMin, (int)rect.yMin, (int)rect.width, (int)rect.height, 0);
	}

	Rect RectTransformToScreenSpace(RectTransform transform)
	{
		Vector2 size = Vector2.Scale(transform.rect.size, transform.lossyScale);
		// Assumes a centered pivot, since the rect is built around the transform position.
		return new Rect((Vector2)transform.position - (size * 0.5f), size);
	}
}
