/*
 * Downloads a list of patch files one at a time through WWWManager and writes each one into
 * CommonDefine.DataPath(), extracting .zip archives, then records the patch version in a small
 * version file. ProcessPatch fills a queue and starts the chain. Each download's
 * CallbackLoadComplete saves the file at the head of the queue, dequeues it on success and calls
 * PatchFile again, so a failed download or save retries the same URL. Once the queue is empty,
 * EndPatch clears the patching flag and stores the new version. PatchProcess reports progress from
 * the remaining queue length.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using ICSharpCode.SharpZipLib.Zip;

public class ResourceManager
{
	/////////////////////////////////////////////// method
	private const string ext_zip = ".zip";

	/// <summary>
	/// Version passed to ProcessPatch. It becomes m_iResourceVersion only once the queue drains.
	/// </summary>
	private int m_iCurrentPatchVersion = 0;
	/// <summary>
	/// Total file count of the current patch, kept so PatchProcess can compare it with the
	/// shrinking queue.
	/// </summary>
	private int m_iPatchFileCount = 0;
	/// <summary>
	/// The head of the queue is the file being downloaded, and it is removed only after it has been
	/// saved.
	/// </summary>
	private Queue<string> m_qPatchFiles = null;
	private bool m_isPatching = false;
	private int m_iResourceVersion = 0;

	public ResourceManager()
	{
		LoadVersionFile();
	}

	private static ResourceManager m_instance = null;
	/// <summary>
	/// Created on first access, and its constructor reads the stored version file.
	/// </summary>
	public static ResourceManager Instance
	{
		get
		{
			if( m_instance==null )
			{
				m_instance = new ResourceManager();
			}

			return m_instance;
		}
	}

	public void ProcessPatch( int patchVersion, string[] files )
	{
		m_iCurrentPatchVersion = patchVersion;
		
		// files processing
		m_iPatchFileCount = files.Length;
		// files must not be null, because its Length is read first.
		m_qPatchFiles = new Queue<string>( files );

		StartPatch();
	}

	private void LoadVersionFile()
	{
		string path = GetVersionFilePath();
		
		if( File.Exists( path )==true )
		{
			byte[] data = File.ReadAllBytes( path );
			// The file's bytes go through Utility.ToString and are parsed by Convert.ToInt32,
			// which throws on text that is not a whole number.
			m_iResourceVersion = Convert.ToInt32( Utility.ToString( data ) );
		}
		else
		{
			m_iResourceVersion = 0;
		}
	}

	private void SaveVersionFile()
	{
		string path = GetVersionFilePath();

		byte[] data = Utility.ToByteArray( Convert.ToString( m_iResourceVersion ) );
		
		// FileMode.Create truncates any earlier version file.
		FileStream fileStream = new FileStream( path, FileMode.Create );

		if( fileStream!=null )
		{
			fileStream.Write( data, 0, data.Length );
			fileStream.Close();
		}
	}

	private void PatchFile()
	{
		if( m_qPatchFiles.Count > 0 )
		{
			string url = m_qPatchFiles.Peek();
			// Uses Peek rather than Dequeue, so the URL stays queued for SaveCurrentPatchFile and
			// stays in place for a retry after a failure.
			WWWManager.Instance.LoadWWWAsync( url, CallbackLoadComplete );
		}
		else
		{
			EndPatch();
		}
	}

	private void NextFile()
	{
		// After a successful save, the saved URL is still at the head, so this branch normally
		// dequeues. PatchFile, which the callback calls next, then sees an empty queue and ends
		// the patch.
		if( m_qPatchFiles.Count == 0 )
		{
			EndPatch();
		}
		else
		{
			m_qPatchFiles.Dequeue();
		}
	}
	
	private void StartPatch()
	{
		// An empty list returns here without calling EndPatch, so neither the flag nor the stored
		// version changes.
		if( m_qPatchFiles.Count == 0 )
		{
			return;
		}

		m_isPatching = true;

		PatchFile();
	}
	
	private void EndPatch()
	{
		// finish
		m_isPatching = false;

		m_iResourceVersion = m_iCurrentPatchVersion;
		SaveVersionFile();
	}

	private bool SaveCurrentPatchFile( byte[] bytes )
	{
		// The URL being saved is the queue head that PatchFile peeked, and its extension decides
		// between zip extraction and a direct write.
		string uriPath = m_qPatchFiles.Peek();

		bool isSuccessSave = false;

		string ext = Path.GetExtension( uriPath );

		// The comparison is case-sensitive, so a .ZIP extension takes the plain-file branch.
		if( ext==ext_zip )
		{
			// zip 파일은 unzip 해서 각각 만들어준다.
			MemoryStream memoryStream = new MemoryStream(bytes);

			using( ZipInputStream zipInputStream = new ZipInputStream(memoryStream) )
			{
				ZipEntry entry;
				while( null != (entry = zipInputStream.GetNextEntry()) )
				{
					string dir = Path.GetDirectoryName( entry.Name );
					string file = Path.GetFileName( entry.Name );

					// Entries whose directory resolves outside the data folder, such as one named
					// ../x.txt, are skipped.
					if( !IsInsideDataPath( Path.Combine( CommonDefine.DataPath(), dir ) ) )
					{
						continue;
					}

					// zip안의 디렉토리 구조를 라이팅 폴더에 만든다. 이미 디렉토리가 있다면, 그대로 둔다.
					if( dir.Length > 0 )
					{
						Directory.CreateDirectory( Path.Combine( CommonDefine.DataPath(), dir ) );
					}

					// Directory-only entries have an empty file name and produce nothing more.
					if( file.Length == 0 )
					{
						continue;
					}

					string outFilePath = Path.Combine( CommonDefine.DataPath(), dir );
					outFilePath = Path.Combine( outFilePath, file );

					// A second containment check on the final path, made before any bytes are
					// written.
					if( !IsInsideDataPath( outFilePath ) )
					{
						continue;
					}

					// 파일 스트림으로 unzip
					using ( FileStream file_stream = File.Create( outFilePath ) )
					{
						int buffer_size = 2048;
						byte[] buffer = new byte[buffer_size];

						while( true )
						{
							// Read returns 0 at the end of the current entry, which ends the copy
							// loop. buffer_size is reused to hold the count of bytes read.
							buffer_size = zipInputStream.Read( buffer, 0, buffer.Length );

							if ( buffer_size > 0 )
							{
								file_stream.Write(buffer, 0, buffer_size);
							}
							else
							{
								break;
							}
						}
					}
				}
			}

			// This branch has no catch, so an exception during extraction leaves the method
			// instead of returning false.
			isSuccessSave = true;
		}
		else
		{
			// Only the URL's file name is kept, so any path in it is dropped and the file lands
			// directly in the data folder.
			string path = Path.Combine( CommonDefine.DataPath(), Path.GetFileName(uriPath) );
			
			try
			{
				FileStream fileStream = new FileStream( path, FileMode.Create );
				
				if( fileStream!=null )
				{
					fileStream.Write( bytes, 0, bytes.Length );
					fileStream.Close();
				}
				isSuccessSave = true;
			}
			catch
			{
				isSuccessSave = false;
			}
		}
		
		return isSuccessSave;
	}

	private static bool IsInsideDataPath( string path )
	{
		string basePath = CommonDefine.DataPath();
		// Both paths are made absolute and stripped of trailing separators, so a data path of
		// /data/ matches /data exactly.
		string fullBase = Path.GetFullPath( string.IsNullOrEmpty( basePath ) ? "." : basePath ).TrimEnd( Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar );
		string fullPath = Path.GetFullPath( string.IsNullOrEmpty( path ) ? "." : path ).TrimEnd( Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar );

		if( string.Equals( fullPath, fullBase, StringComparison.Ordinal ) )
		{
			return true;
		}

		// Appending the separator stops a sibling such as /data2 from passing as inside /data.
		return fullPath.StartsWith( fullBase + Path.DirectorySeparatorChar, StringComparison.Ordinal );
	}

	private string GetVersionFilePath()
	{
		string patchFileName = GetVersionFileName();
		return Path.Combine( CommonDefine.DataPath(), patchFileName );
	}

	private string GetVersionFileName()
	{
		return "res";
	}

	#region Event

	// init callback
	public void CallbackLoadComplete( WWWManager.WWWObject wwwObject )
	{
		if( WWWManager.IsSuccessWWWObject( wwwObject )==true )
		{
			// 파일저장을 실패하면 못넘어감.
			if( SaveCurrentPatchFile( wwwObject.www.bytes ) )
			{
				NextFile();
			}
		}

		// Runs on every callback. After a success it starts the next file or ends the patch, and
		// after any failure it downloads the same URL again.
		PatchFile();
	}

	#endregion

	//////////////////////////////////////////////// accessor
	public int ResourceVersion
	{
		get
		{
			return m_iResourceVersion;
		}
	}

	public bool IsPatching
	{
		get
		{
			return m_isPatching;
		}
	}

	public float PatchProcess
	{
		get
		{
			// A patch with no files counts as complete.
			if( m_iPatchFileCount==0 )
			{
				return 1.0f;
			}

			// For example, 4 files with 1 still queued gives 1 - 1/4 = 0.75. The file in progress
			// still counts as remaining.
			return 1.0f - (float)m_qPatchFiles.Count/(float)m_iPatchFileCount;
		}
	}
}
