// Stands in for the game's config file server: builds dota_config.db from the shipped SQL text and
// serves it zipped, as lgVerifyDB fetches it (<file><ver>/dota_config.db.zip), with its MD5.
using System;
using System.IO;
using System.IO.Compression;
using System.Security.Cryptography;
using System.Text;
using Microsoft.Data.Sqlite;

namespace GameServer
{
    public class ConfigDb
    {
        public string Version;   // the "ver" of the server list: taken from the SQL text
        public string ZipMd5;    // the "md5zip" lgVerifyDB compares with the file it saved
        public byte[] Zip;
        public string DbPath;

        public ConfigDb(string sqlPath, string workDir)
        {
            string sql = File.ReadAllText(sqlPath);
            Version = Hex(MD5.HashData(Encoding.UTF8.GetBytes(sql))).Substring(0, 8).ToLowerInvariant();

            Directory.CreateDirectory(workDir);
            DbPath = Path.Combine(workDir, "dota_config.db");
            if (File.Exists(DbPath)) File.Delete(DbPath);
            using (SqliteConnection c = new SqliteConnection("Data Source=" + DbPath + ";Pooling=False"))
            {
                c.Open();
                using (SqliteCommand cmd = c.CreateCommand())
                {
                    cmd.CommandText = sql;
                    cmd.ExecuteNonQuery();
                }
            }

            using (MemoryStream ms = new MemoryStream())
            {
                using (ZipArchive zip = new ZipArchive(ms, ZipArchiveMode.Create, true))
                {
                    zip.CreateEntryFromFile(DbPath, "dota_config.db");
                }
                Zip = ms.ToArray();
            }
            ZipMd5 = Hex(MD5.HashData(Zip));
        }

        static string Hex(byte[] b)
        {
            StringBuilder sb = new StringBuilder();
            foreach (byte x in b) sb.Append(x.ToString("X2"));
            return sb.ToString();
        }
    }
}
