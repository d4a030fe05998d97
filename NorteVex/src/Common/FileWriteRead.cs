/*
 * Stores objects on disk with BinaryFormatter, reads them back, and loads text files into a
 * StringBuilder. FileSave writes whatever object it is given. FileLoad reads it back through a
 * nested binder that admits only TestConditionStruct, arrays of it, and lists of such arrays, so a
 * file holding any other type fails to load. Both sides use the simple assembly style, so saved
 * type names carry no version details.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Globalization;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace NorteVex.Common
{
	public class FileWriteRead
	{
		public void FileSave(string filename, object data)
		{
			// File.Create replaces any existing file, and the finally block closes the stream even
			// when Serialize throws.
			Stream stream = File.Create(filename);
			try
			{
				BinaryFormatter bf = new BinaryFormatter();
				bf.AssemblyFormat = System.Runtime.Serialization.Formatters.FormatterAssemblyStyle.Simple;
				bf.Serialize(stream, data);
			}
			finally
			{
				stream.Close();
			}
	
		}

        public object FileLoad(string filename)
		{
			object data = new object();
            if (File.Exists(filename) == true)
            {
                Stream stream = File.OpenRead(filename);
                try
                {
                    BinaryFormatter bf = new BinaryFormatter();
                    bf.AssemblyFormat = System.Runtime.Serialization.Formatters.FormatterAssemblyStyle.Simple;
                    bf.Binder = new TestConditionBinder();
                    data = bf.Deserialize(stream);
                }
                finally
                {
                    stream.Close();
                }
            }
            else
            {
                // A missing file gives null rather than an exception, so callers must check for
                // it.
                data = null;
            }
			
			return data;
		}

		/*---------------------------------*/
		/*   テキストファイルから配列に保存    */
		
		public StringBuilder TextFileLoad(string filename)
		{
			StringBuilder strb = new StringBuilder();

			if (File.Exists(filename) == true)
			{
				
				StreamReader IfSr;

				// システムのデフォルトな言語を調べます。
				string lang = CultureInfo.InstalledUICulture.ThreeLetterWindowsLanguageName;
				// Japanese UI installations read with Encoding.Default, the system default
				// encoding; all others use File.OpenText, which reads UTF-8.
				if (lang == "JPN")    // 日本語
				{
					IfSr = new StreamReader(filename, System.Text.Encoding.Default);
				} else  // その他(英語)
                {
                    IfSr = File.OpenText(filename);
                }

				// Every line is rejoined with CRLF whatever its original ending, and a missing
				// file returns an empty builder.
				while (IfSr.Peek() != -1)
				{
					strb.Append(IfSr.ReadLine().ToString() + "\r\n");
				}
				IfSr.Close();
			}
 
			return (strb);
		}

		/// <summary>
		/// FileLoad reads only the types FileSave is given: a script (TestConditionStruct[]) and
		/// the ports' conditions (a List of them). Any other type in the file throws a
		/// SerializationException, as a file that is not a script does.
		/// </summary>
		private sealed class TestConditionBinder : SerializationBinder
		{
			public override Type BindToType(string assemblyName, string typeName)
			{
				// Type.GetType returns null for a name it cannot resolve; null matches none of the
				// allowed types, so that case throws as well.
				Type type = Type.GetType(typeName + ", " + assemblyName);
				if (type != typeof(TestConditionStruct) && type != typeof(TestConditionStruct[]) && type != typeof(List<TestConditionStruct[]>))
				{
					throw new SerializationException("Type not allowed in a test condition file: " + typeName);
				}
				return type;
			}
		}

	}
}
