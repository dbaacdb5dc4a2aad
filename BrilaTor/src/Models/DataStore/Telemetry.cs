using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using SQLite;

namespace BrilaTor.Models.DataStore
{
    /// <summary>
    /// Usage events kept in the local database: a name, its properties as JSON and the time.
    /// Nothing is written while there is no database.
    /// </summary>
    [Table("telemetry")]
    public class Telemetry
    {
        private static bool isInitialized = false;

        [PrimaryKey, AutoIncrement]
        [Column("id")]
        public int Id { get; set; }

        [Column("created_at")]
        public string CreatedAt { get; set; }

        [Column("name")]
        public string Name { get; set; }

        [Column("data")]
        public string Data { get; set; }

        public static void CreateEntry(string name, Dictionary<string, string> data)
        {
            if (App.Database == null)
                return;

            try
            {
                if (!isInitialized)
                {
                    App.Database.CreateTableAsync<Telemetry>().Wait();
                    isInitialized = true;
                }
                Telemetry entry = new Telemetry()
                {
                    CreatedAt = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),
                    Name = name,
                    Data = data == null ? null : JsonConvert.SerializeObject(data),
                };
                App.Database.InsertAsync(entry).Wait();
            }
            catch (Exception)
            {
            }
        }
    }
}
