using System;
using System.IO;

using System.Runtime.InteropServices;
using System.Reflection;

// Collection class

class CPCollection : System.Collections.CollectionBase
{
	public CPCollection( )
	{
		m_dwPictureCount = 0;
	}

	public static CPCollection GetFirstCollection( )
	{
		return m_pFirstCollection;
	}

	public static int GetCollectionCount( )
	{
		return m_dwCollectionCount;
	}

	public void AddPicture( CPPicture gcpPicture )
	{
		List.Add( gcpPicture );
	}

	public void RemovePicture( CPPicture gcpPicture )
	{
		List.Remove( gcpPicture );
	}

	public CPPicture GetPicture( int iIndex )
	{
		// An index outside the list throws from the underlying List, and a non-CPPicture item
		// fails the cast.
		return (CPPicture) List[iIndex];
	}

	static CPCollection m_pFirstCollection	= null;
	static int m_dwCollectionCount			= 0;
	int m_dwPictureCount;
}

// Used for passing multiple objects to a thread procedure

class CThreadInput
{
	/// <summary>
	/// Bundles two objects, because a thread procedure receives a single object parameter.
	/// </summary>
	public CThreadInput()
	{
	}

	public Object pPointer1
	{
		get{ return x; }
		set{ x = value; }
	}

	public Object pPointer2
	{
		get{ return y; }
		set{ y = value; }
	}

	private Object x, y;
}

// Contains all the global program settings

class CSettings
{
	/// <summary>
	/// dwCurrentWallpaper is not set here, so it starts at the int default of 0.
	/// </summary>
	public CSettings()
	{
		bAtStartup = false;
		bRandom = false;
		bTray = true;
		bAutoStartup = true;
		bResample = true;
		dwTime = 2;
		dwUnits = 0;
		qwCurrentTime = 0;
		dwLanguage = 0;
	}

	/// <summary>
	/// The bool is marshalled as a single byte for native callers.
	/// </summary>
	[return: MarshalAs( UnmanagedType.U1 )]	//System::Byte 
	public bool WriteSettings()
	{
		System.IO.BinaryWriter	pWriter;
		System.IO.FileStream	pStream;
		
		// The file sits beside the running program: everything before the last directory
		// separator of the entry assembly's path, plus the file name.
		string Path = Assembly.GetEntryAssembly().Location;
		int index = Path.LastIndexOf( System.IO.Path.DirectorySeparatorChar );

		// Acquire the directory our application is in
		String Directory = Path.Substring( 0, index );
		Directory = Directory + System.IO.Path.DirectorySeparatorChar + "settings.dat";

		// Open file for creation, write etc. etc.
		pStream = File.Open( Directory, System.IO.FileMode.Create, System.IO.FileAccess.Write, System.IO.FileShare.Write );
		pWriter = new System.IO.BinaryWriter( pStream );

		// The order of these writes is the file format and must match ReadSettings exactly. There
		// is no header or version, so the file is 5 one-byte bools, then two ints, one UInt64 and
		// two ints: 5 + 8 + 8 + 8 = 29 bytes.
		pWriter.Write( bRandom );
		pWriter.Write( bAtStartup );
		pWriter.Write( bTray );
		pWriter.Write( bAutoStartup );
		pWriter.Write( bResample );
		pWriter.Write( dwTime );
		pWriter.Write( dwUnits );
		pWriter.Write( qwCurrentTime );
		pWriter.Write( dwCurrentWallpaper );
		pWriter.Write( dwLanguage );

		pWriter.Close();
		pWriter = null;
		pStream = null;
		

		return true;
	}

	[return: MarshalAs( UnmanagedType.U1 )]	//System::Byte 
	public bool ReadSettings()
	{
		System.IO.BinaryReader	pReader;
		System.IO.FileStream	pStream;

		string Path = Assembly.GetEntryAssembly().Location;
		int index = Path.LastIndexOf( System.IO.Path.DirectorySeparatorChar );

		// The directory our application is in
		String Directory = Path.Substring( 0, index );
		Directory = Directory + System.IO.Path.DirectorySeparatorChar + "settings.dat";

		pStream = null;

		// If file not found exception is thrown
		try
		{
			// Only a missing file is caught and reported as false. A short or corrupt file makes a
			// ReadXxx call throw to the caller, after the file is closed.
			pStream = File.Open( Directory, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.None );
		}
		catch( System.IO.FileNotFoundException )
		{
			return false;
		}


		// Read :)
		pReader = new System.IO.BinaryReader( pStream );

		// This must read in the same order and with the same types as WriteSettings.
		try
		{
			bRandom				= pReader.ReadBoolean();
			bAtStartup			= pReader.ReadBoolean();
			bTray				= pReader.ReadBoolean();
			bAutoStartup		= pReader.ReadBoolean();
			bResample			= pReader.ReadBoolean();
			dwTime				= pReader.ReadInt32();
			dwUnits				= pReader.ReadInt32();
			qwCurrentTime		= pReader.ReadUInt64();
			dwCurrentWallpaper	= pReader.ReadInt32();
			dwLanguage			= pReader.ReadInt32();
		}
		finally
		{
			pReader.Close();
		}
		pReader = null;
		pStream = null;


		return true;
	}
	[return: MarshalAs( UnmanagedType.U1 )]	//System::Byte 
	public static bool SaveCollection( CPPicture[] pArray )
	{
		System.IO.BinaryWriter	pWriter;
		System.IO.FileStream	pStream;

		string Path = Assembly.GetEntryAssembly().Location;
		int index = Path.LastIndexOf( System.IO.Path.DirectorySeparatorChar );

		// Acquire the directory our application is in
		String Directory = Path.Substring( 0, index );
		Directory = Directory + System.IO.Path.DirectorySeparatorChar + "collection.dat";


		// An empty list removes collection.dat, so a cleared collection stays cleared.
		if  ( pArray.Length == 0 )
			return DeleteCollection();


		// Open file for creation, write etc. etc.
		pStream	= null;
		try
		{
			pStream = File.Open( Directory, System.IO.FileMode.Create, System.IO.FileAccess.Write, System.IO.FileShare.Write );
		}
		catch( System.IO.IOException )
		{
			return false;
		}

		// Strings are encoded as UTF-32, so BinaryWriter.Write(string) stores a byte-length prefix
		// followed by 4 bytes per character.
		pWriter = new System.IO.BinaryWriter( pStream, System.Text.Encoding.UTF32 );

		pWriter.Write( pArray.Length );

		for( int n = 0; n < pArray.Length; n++ )
		{
			CPPicture pPicture = pArray[n];
			// These three counts are the character count doubled, for example 10 characters gives
			// 20. They are not the stored byte sizes. Write(string) below adds its own prefix.
			pWriter.Write( pPicture.GetFileName().Length << 1 );
			pWriter.Write( pPicture.GetFilePath().Length << 1 );
			pWriter.Write( pPicture.GetFileTitle().Length << 1 );

			pWriter.Write( pPicture.GetUsed() );
			// The style is stored as the enum's int value, so renumbering WallpaperStyle changes
			// what old files load as.
			pWriter.Write( (int)pPicture.GetStyle() );

			// The strings go out as name, path, title, and LoadCollection reads them back in that
			// order.
			pWriter.Write( pPicture.GetFileName() );
			pWriter.Write( pPicture.GetFilePath() );
			pWriter.Write( pPicture.GetFileTitle() );
		}

		pWriter.Close();
		pWriter = null;
		pStream = null;

		return true;
	}

	static public CPPicture[] LoadCollection()
	{

		System.IO.BinaryReader	pReader;
		System.IO.FileStream	pStream;

		string Path = Assembly.GetEntryAssembly().Location;
		int index = Path.LastIndexOf( System.IO.Path.DirectorySeparatorChar );

		// The directory our application is in
		String Directory = Path.Substring( 0, index );
		Directory = Directory + System.IO.Path.DirectorySeparatorChar + "collection.dat";

		pStream = null;

		// If file not found exception is thrown
		try
		{
			pStream = File.Open( Directory, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read );
		}
		catch( System.IO.FileNotFoundException )
		{
			// Both a missing file and a zero count give null, not an empty array.
			return null;
		}


		// Read :)
		pReader = null;
		try
		{
			pReader = new System.IO.BinaryReader( pStream, System.Text.Encoding.UTF32 );
		}
		catch( System.IO.FileNotFoundException )
		{
			return null;
		}

		CPPicture[] pArray;
		try
		{
			// Get count
			pArray = new CPPicture[ pReader.ReadInt32()];

			// Are we reading any pictures
			int dwCount = pArray.Length;

			if  ( dwCount == 0 )
				return null;

			// Load each row of picture information
			for( int n = 0; n < pArray.Length; n++ )
			{
				CPPicture pPicture = new CPPicture();
				pArray[n] = pPicture;

				// These three ints must still be read to reach the flag, style and strings that
				// follow.
				int dwInitialNameLength		= pReader.ReadInt32();
				int dwInitialPathLength		= pReader.ReadInt32();
				int dwInitialTitleLength	= pReader.ReadInt32();

				pPicture.SetUsed( pReader.ReadBoolean() );
				pPicture.SetStyle( (CPPicture.WallpaperStyle)pReader.ReadInt32() );

				String strName = pReader.ReadString();
				String strPath = pReader.ReadString();
				String strTitle = pReader.ReadString();

				// Setting the title before the path is fine here, because the read order above is
				// what has to match the file.
				pPicture.SetFileName( strName );
				pPicture.SetFileTitle( strTitle );
				pPicture.SetFilePath( strPath );
			}
		}
		finally
		{
			pReader.Close();
		}
		pReader = null;
		pStream = null;


		return pArray;
	}

	[return: MarshalAs( UnmanagedType.U1 )]	//System::Byte 
	public static bool DeleteCollection()
	{
		string Path = Assembly.GetEntryAssembly().Location;
		int index = Path.LastIndexOf( System.IO.Path.DirectorySeparatorChar );

		// The directory our application is in
		String Directory = Path.Substring( 0, index );
		Directory = Directory + System.IO.Path.DirectorySeparatorChar + "collection.dat";

		// File.Delete does not throw when the file is absent, so a missing collection still
		// reports true.
		File.Delete( Directory );

		return true;
	}

	// All member functions

	public bool m_bRandom
	{
		[param: MarshalAs( UnmanagedType.U1 )]
		set{ bRandom = value; }
		[return: MarshalAs( UnmanagedType.U1 )]
		get{ return bRandom; }
	}
	public bool m_bAtStartup
	{
		[param: MarshalAs( UnmanagedType.U1 )]
		set{ bAtStartup = value; }
		[return: MarshalAs( UnmanagedType.U1 )]
		get{ return bAtStartup; }
	}
	public bool m_bTray
	{
		[param: MarshalAs( UnmanagedType.U1 )]
		set{ bTray = value; }
		[return: MarshalAs( UnmanagedType.U1 )]
		get{ return bTray; }
	}
	public bool m_bAutoStartup
	{
		[param: MarshalAs( UnmanagedType.U1 )]
		set{ bAutoStartup = value; }
		[return: MarshalAs( UnmanagedType.U1 )]
		get{ return bAutoStartup; }	
	}
	public bool m_bResample
	{
		[param: MarshalAs( UnmanagedType.U1 )]
		set{ bResample = value; }
		[return: MarshalAs( UnmanagedType.U1 )]
		get{ return bResample; }
	}

	public int m_dwTime
	{
		set{ dwTime = value; }
		get{ return dwTime; }
	}
	public int m_dwUnits
	{
		set{ dwUnits = value; }
		get{ return dwUnits; }
	}
	public UInt64 m_qwCurrentTime
	{
		set{ qwCurrentTime = value; }
		get{ return qwCurrentTime; }
	}
	public int m_dwCurrentWallpaper
	{
		set{ dwCurrentWallpaper = value; }
		get{ return dwCurrentWallpaper; }
	}
	public int m_dwLanguage
	{
		set{ dwLanguage = value; }
		get{ return dwLanguage; }
	}


	bool bRandom;				// Show collection pictures at random
	bool bAtStartup;			// Show at startup
	bool bTray;					// Are we hidden,
	bool bAutoStartup;			// Cyclone automatically checks for updates
	bool bResample;				// Resample image for higher quality

	int dwTime;					// Time between wallpaper changes
	int dwUnits;				// Hours/Minutes
	UInt64 qwCurrentTime;		// Current time (in seconds) of the current wallpaper

	int dwCurrentWallpaper;		// Current wallpaper
	int dwLanguage;				// Language identifier
}
