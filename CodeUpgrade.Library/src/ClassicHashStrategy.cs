using System;
using System.IO;
using System.Security.Cryptography;

namespace Kentico.CodeUpgrade
{
	/// <summary>
	/// MD5 byte-wise hashing (exact way Kentico is doing it)
	/// </summary>
	internal class ClassicHashStrategy: AbstractKenticoHashStrategy
	{
		/// <summary>
		/// Code name of this strategy.
		/// </summary>
		public const string CODE_NAME = "Classic";

		public ClassicHashStrategy(string file, string projectBasePath)
			: base(file, projectBasePath)
		{ }

		protected override string CalculateHashForFile(string path)
		{
			// A missing file yields null instead of a hash.
			if (!File.Exists(path))
			{
				return null;
			}

			using (var md5 = new MD5CryptoServiceProvider())
			{
				using (var fs = new FileStream(path, FileMode.Open, FileAccess.Read))
				{
					// Raw bytes are hashed, so CRLF and LF copies differ. The 16 MD5 bytes become
					// 32 uppercase hex digits once dashes are removed.
					return BitConverter.ToString(md5.ComputeHash(fs)).Replace("-", "");
				}
			}
		}
	}
}
