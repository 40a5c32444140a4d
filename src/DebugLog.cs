/*
 * Wraps Unity logging so that messages are written only in debug builds, and only when their
 * category bits overlap the fixed print mask. It also adds two dump tools. PrintHtml escapes text
 * into a monospaced HTML page under the temporary cache folder and can open that page. VarDump and
 * VarDumpHtml both build an ASCII tree of an object's fields through the recursive VarDumpLocal,
 * and send it to Print or to PrintHtml.
 */
using UnityEngine;
using System;
using System.Text;
using System.Collections.Generic;
using System.Collections;
using System.Reflection;
using System.IO;

/// <summary>
/// デバッグログ.
/// </summary>
public static class DebugLog
{

	/// <summary>
	/// Each category is a single bit above the low byte, so categories can be tested with a bitwise
	/// AND; ALL covers every bit up to 0x8000.
	/// </summary>
	public enum ECategory
	{
		NONE		= 0		,		
		NETWORK		= 0x100	,		
		IO			= 0x200	,		
		SYSTEM		= 0x400	,		
		GAME		= 0x800	,		
		SOUND		= 0x1000,		
		ALL			= 0xffff,		
	};

	/// <summary>
	/// Every Print method tests against this mask; with ALL, every category except NONE passes.
	/// </summary>
	private const ECategory c_m_PrintCategory = ECategory.ALL;

	/// <summary>
	/// 通常出力.
	/// </summary>
	public static void Print( object message, ECategory category = ECategory.ALL )
	{
		// NONE is 0, so 0 AND the mask is never above 0, and a NONE message is dropped even when
		// the mask is ALL.
		if( UnityEngine.Debug.isDebugBuild && ( (int)category & (int)c_m_PrintCategory ) > 0 )
		{
			UnityEngine.Debug.Log( message );
		}
	}

	/// <summary>
	/// エラー出力.
	/// </summary>
	public static void PrintError( object message, ECategory category = ECategory.ALL )
	{
		if( UnityEngine.Debug.isDebugBuild && ( (int)category & (int)c_m_PrintCategory ) > 0 )
		{
			UnityEngine.Debug.LogError( message );
		}
	}

	/// <summary>
	/// 警告出力.
	/// </summary>
	public static void PrintWarning( object message, ECategory category = ECategory.ALL )
	{
		if( UnityEngine.Debug.isDebugBuild && ( (int)category & (int)c_m_PrintCategory ) > 0 )
		{
			UnityEngine.Debug.LogWarning( message );
		}
	}

	/// <summary>
	/// HTML形式でログweb出力.
	/// </summary>
	public static void PrintHtml( object message, string fileName, bool bConvertHtml = true, bool bOpenUrl = true )
	{
		if( UnityEngine.Debug.isDebugBuild )
		{
			// A null message is written as the text null instead of throwing.
			string str = ( message == null ) ? "null" : message.ToString();

			// htmlに変換する
			if( bConvertHtml )
			{
				// The & character is escaped first so the entities added by the later replacements
				// are not escaped again. Tabs become four non-breaking spaces and each newline
				// gets a br tag, so the layout survives in a browser.
				str = str.Replace( "&", "&amp;" ).Replace( "<", "&lt;" ).Replace( ">", "&gt;" ).Replace( " ", "&nbsp;" ).Replace( "\t", "&nbsp;&nbsp;&nbsp;&nbsp;" ).Replace( "\n", "<br>\n" );
				str = "<meta charset=\"UTF-8\">\n<tt><nobr>\n" + str + "\n</nobr></tt>";
			}

			// 出力パスの作成
			string outputPath = "HtmlLog/" + fileName + ".html";
			// The final path is temporaryCachePath/HtmlLog/fileName.html, and the file is
			// overwritten on each call. The directory is taken from the full path, so a fileName
			// containing a slash also gets its subfolder created.
			outputPath = UnityEngine.Application.temporaryCachePath + "/" + outputPath;

			// ディレクトがなかったら作る
			string strDirPath = Path.GetDirectoryName( outputPath );
			if( false == Directory.Exists( strDirPath ) )
			{
				Directory.CreateDirectory( strDirPath );
			}

			// 書き込み
			File.WriteAllText( outputPath, str );

			// URLを開く
			if( bOpenUrl )
			{
			    UnityEngine.Application.OpenURL( outputPath );
			}
		}
	}

	/// <summary>
	/// ダンプ出力.
	/// </summary>
	public static void VarDump( object obj, int iMaxRecursion = 5, string name = "object", bool bBaseClassField = false  )
	{
		// The root call starts with no prefix and is marked as last, so its line begins with `---.
		Print( VarDumpLocal( name, string.Empty, true, obj, iMaxRecursion, bBaseClassField ), ECategory.ALL );
	}

	/// <summary>
	/// ダンプ出力.
	/// </summary>
	public static void VarDumpHtml( object obj, int iMaxRecursion = 5, string name = "object", bool bBaseClassField = false, bool bOpenUrl = false )
	{
		PrintHtml( VarDumpLocal( name, string.Empty, true, obj, iMaxRecursion, bBaseClassField ), "VarDump", true, bOpenUrl );
	}

	/// <summary>
	/// ダンプ出力.
	/// </summary>
	private static string VarDumpLocal( string name, string addText, bool bLast, object obj, int iMaxRecursion, bool bBaseClassField )
	{
		StringBuilder sbBuilder = new StringBuilder();

		// bLast picks the branch glyph. A non-last child gets |--- and passes a | in the prefix to
		// its own children, so the vertical line continues down to its later siblings. The last
		// child gets `--- and blank indentation.
		string strFirstLine = addText + ( ( bLast == false ) ? "|---" : "`---" );
		string strNextLine = addText + ( ( bLast == false ) ? "|   " : "    " );

		// Each level passes iMaxRecursion - 1. With the default of 5, the root and four levels
		// below it are printed, and children at the fifth level show only the maximum marker.
		if( 0 < iMaxRecursion )
		{
			if( null == obj )
			{
				sbBuilder.AppendFormat( "{0}{1} = {2}\n", strFirstLine, name, "null" );
				return sbBuilder.ToString();
			}

			Type type = obj.GetType();

			if( type == typeof( string ) )
			{
				sbBuilder.AppendFormat( "{0}{1} = {2}        ({3})\n", strFirstLine, name, "\"" + obj.ToString() + "\"", type.ToString() );
			}
			else
			{
				sbBuilder.AppendFormat( "{0}{1} = {2}        ({3})\n", strFirstLine, name, obj.ToString(), type.ToString() );
			}

			// Primitives, strings, decimal, DateTime, enums and other types whose TypeCode is not
			// Object stop here after their one line.
			if( Type.GetTypeCode( type ) != TypeCode.Object )
			{
			}
			else if( !( obj is System.Collections.ICollection ) )
			{
				// Instance fields of any visibility on the runtime type are dumped. An exception
				// from reading or dumping one field becomes an ERROR line, and the remaining
				// fields still run.
				FieldInfo[] paramInfo = type.GetFields( BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic );
				for( int i = 0; i < paramInfo.Length; i++ )
				{
					try
					{
						sbBuilder.Append( VarDumpLocal( paramInfo[ i ].Name, strNextLine, i == paramInfo.Length - 1, paramInfo[ i ].GetValue( obj ), iMaxRecursion - 1, bBaseClassField ) );
					}
					catch( Exception e )
					{
						sbBuilder.AppendFormat( "{0}{1}\n", strFirstLine, "ERROR:" + e );
					}
				}

				Type parent = type.BaseType;
				int iLoopCnt = 0;
				if( bBaseClassField )
				{
					// When bBaseClassField is set, base types are visited until object or
					// UnityEngine.Object is reached, at most 11 of them. Each field name is
					// prefixed with the base type's name in parentheses.
					while( parent != typeof( object ) && parent != typeof( UnityEngine.Object ) )
					{
						paramInfo = parent.GetFields( BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic );
						for( int i = 0; i < paramInfo.Length; i++ )
						{
							try
							{
								sbBuilder.Append( VarDumpLocal( "(" + parent.Name + ")" + paramInfo[ i ].Name, strNextLine, i == paramInfo.Length - 1, paramInfo[ i ].GetValue( obj ), iMaxRecursion - 1, bBaseClassField ) );
							}
							catch( Exception e )
							{
								sbBuilder.AppendFormat( "{0}{1}\n", strFirstLine, "ERROR:" + e );
							}
						}
						parent = parent.BaseType;

						if( ++iLoopCnt > 10 )
						{
							break;
						}
					}
				}
				sbBuilder.AppendFormat( "{0}\n", strNextLine ); // 最後のdummy
			}
			else
			{
				int i = 0;
				// Collections, including arrays, list their enumerated items as name[0], name[1]
				// and so on. An element is drawn as last when its index equals Count - 1.
				foreach( var data in (ICollection)obj )
				{
					try
					{
						string newName = string.Format( "{0}[{1}]", name, i );
						sbBuilder.Append( VarDumpLocal( newName, strNextLine, i == ( (ICollection)obj ).Count - 1, data, iMaxRecursion - 1, bBaseClassField ) );
						i++;
					}
					catch( Exception e )
					{
						sbBuilder.AppendFormat( "{0}{1}\n", strFirstLine, "ERROR:" + e );
					}
				}
				sbBuilder.AppendFormat( "{0}\n", strNextLine ); // 最後のdummy
			}
		}
		else
		{
			// This branch runs when the depth budget is spent: the object itself is not printed,
			// only the marker under its branch.
			sbBuilder.AppendFormat( "{0}{1}\n", strFirstLine, "*** Recursion Maximum ***" );
		}

		return sbBuilder.ToString();
	}
}
