using System;
using System.Drawing;

class CPPicture : System.IDisposable
{
	public enum WallpaperStyle: int
	{
		Centered = 172,
		Tiled    = 170,
		Streched = 255
	};
	
	private String    m_strFileName;
	private String    m_strFileTitle;
	private String    m_strFilePath;
	private System.Boolean        m_bUsed;

	/// <summary>
	/// Holds 0, which matches no member, until LoadPicture or SetStyle runs.
	/// </summary>
	private WallpaperStyle m_WallpaperStyle;

  public CPPicture()
	{
	}
	
  private void ResetUsed()
	{
		m_bUsed = false;
	}
	
	public System.Boolean LoadPicture(System.String strFileName)
	{	
		// A file that cannot be opened as an image is not a picture.
		Bitmap tBitmap;
		try
		{
			tBitmap = new System.Drawing.Bitmap(strFileName);
		}
		catch (System.ArgumentException)
		{
			return false;
		}
		
		if ( tBitmap.Width == 0 )
			return false;
		
		if ( tBitmap != null )
			tBitmap.Dispose();
		
		m_strFileTitle = strFileName;
		
	  m_strFileName = strFileName;
	
		// No directory separator gives index 0, so the title is the whole name and the path is
		// empty. For C:\Pics\a.bmp, index is 8, title a.bmp, path C:\Pics\ with trailing separator.
		int index = strFileName.LastIndexOf(System.IO.Path.DirectorySeparatorChar) + 1;
	
		m_strFileTitle = m_strFileName.Substring(index);
		m_strFilePath  = m_strFileName.Substring(0, index);
		
		// Every successful load resets the style; the used flag is left unchanged.
		m_WallpaperStyle = WallpaperStyle.Streched;
		
		return true;
	}

	public System.String GetFileName()
	{
		return m_strFileName;
	}

	public System.String GetFileTitle()
	{
		return m_strFileTitle;
	}

	public System.String GetFilePath()
	{
		return m_strFilePath;
	}
	
	public WallpaperStyle GetStyle()
	{
		return m_WallpaperStyle;
	}

	public void SetFileName(System.String pStr)
	{
		m_strFileName = pStr;
	}
	
	public void SetFileTitle(System.String pStr)
	{
		m_strFileTitle = pStr;
	}
	
	public void SetFilePath(System.String pStr)
	{
		m_strFilePath = pStr;
	}

	public void SetStyle(WallpaperStyle iStyle)
	{
		m_WallpaperStyle = iStyle;
	}
	
	public System.Boolean GetUsed()
	{
		return m_bUsed;
	}

	public void SetUsed(System.Boolean bUsed)
	{
		m_bUsed = bUsed;
	}

	protected virtual void Dispose(System.Boolean disposing)
	{
		if (disposing)
			m_bUsed = false;
	}

  public void Dispose()
	{
		Dispose(true);
		GC.SuppressFinalize(this);
	}
}
