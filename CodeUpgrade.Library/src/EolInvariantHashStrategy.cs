using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Kentico.CodeUpgrade
{
	/// <summary>
	/// MD5 byte-wise hashing, new lines are being trimmed to one byte
	/// </summary>
	/// <remarks>
	/// This strategy is useful for hashing files including text ones whose line endings are expected to be changed.
	/// </remarks>
	internal class EolInvariantHashStrategy: AbstractKenticoHashStrategy
	{
		/// <summary>
		/// Code name of this strategy.
		/// </summary>
		public const string CODE_NAME = "EolInvariant";

		/// <summary>
		/// Known text file extensions, including various project files type.
		/// </summary>
		/// <remarks>
		/// Following services were used to check file types.
		/// https://www.fileextgen.com/browser-config-file-extension/
		/// https://github.com/github/gitignore/blob/master/VisualStudio.gitignore
		/// </remarks>
		public static ISet<string> TextExtensions
		{
			get
			{
				// The set is built on first access. Its comparer makes ".CS" match ".cs".
				return mTextExtensions ?? (mTextExtensions = new HashSet<string>(StringComparer.InvariantCultureIgnoreCase)
				{
					".ai",
					".resx",
					".xsd",
					".wsdl",
					".disco",
					".discomap",
					".htc",
					".htm",
					".html",
					".aspx",
					".ascx",
					".asmx",
					".asax",
					".ashx",
					".svc",
					".master",
					".config",
					".asp",
					".asa",
					".cshtml",
					".vbhtml",
					".css",
					".less",
					".skin",
					".xml",
					".xsd",
					".xsl",
					".xslt",
					".xaml",
					".xpc",
					".js",
					".map",
					".json",
					".cs",
					".cscfg",
					".csdef",
					".txt",
					".log",
					".md",
					".vstemplate",
					".csproj",
					".ccproj",
					".vsmdi",
					".sln",
					".vb",
					".vbs",
					".cmd",
					".dic",
					".svg",
					".eps",
					".symlink",
					".ps1",
					".manifest",
					".browser",
					".settings",
					".testsettings",
					".sql"
				});
			}
		}

		/// <summary>
		/// Known text file extensions whose EOLs are unified before hashing
		/// </summary>
		private static ISet<string> mTextExtensions;

		public EolInvariantHashStrategy(string file, string projectBasePath)
			: base(file, projectBasePath)
		{ }

		protected override string CalculateHashForFile(string path)
		{
			if (!File.Exists(path))
			{
				return null;
			}

			using (var md5 = new MD5CryptoServiceProvider())
			{
				using (var fs = GetUnifiedFileStream(path))
				{
					// The output format matches the classic strategy, so only the unified content
					// changes the result.
					return BitConverter.ToString(md5.ComputeHash(fs)).Replace("-", "");
				}
			}
		}

		/// <summary>
		/// Returns file stream. If the file is a text one it replaces line endings with LF one and returns memory stream with the updated content
		/// </summary>
		private static Stream GetUnifiedFileStream(string path)
		{
			// Path.GetExtension keeps the leading dot and returns an empty string for names
			// without one. That never matches, so such files are hashed byte for byte.
			if (IsTextFile(Path.GetExtension(path)))
			{
				return GetUnifiedTextFileStream(path);
			}

			return new FileStream(path, FileMode.Open, FileAccess.Read);
		}

		/// <summary>
		/// Returns memory stream with unified text file content
		/// </summary>
		private static Stream GetUnifiedTextFileStream(string path)
		{
			// Build stream from text file content with unified EOLs
			var sbContent = new StringBuilder();
			// ReadAllLines splits on CRLF, CR and LF and drops a byte order mark. So "a\r\nb" and
			// "a\nb\n" both become "a\nb\n", and an empty file hashes as empty content.
			var lines = File.ReadAllLines(path);
			foreach (var line in lines)
			{
				sbContent.Append(line);
				sbContent.Append("\n");
			}

			// Encoding.UTF8.GetBytes writes no byte order mark.
			return new MemoryStream(Encoding.UTF8.GetBytes(sbContent.ToString()));
		}

		private static bool IsTextFile(string ext)
		{
			return TextExtensions.Contains(ext);
		}
	}
}
