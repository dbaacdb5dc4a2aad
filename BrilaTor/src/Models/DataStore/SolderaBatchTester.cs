/*
 * Keeps batch tester records in a local SQLite table keyed by serial. Each record holds a list of
 * smart programmers stored as a JSON text column. The SmartProgrammers list is built from that
 * JSON on first access and written back into the column by Store, so edits to the list persist
 * only after Store. Initialize creates the table once while a database is open, and
 * GetSolderaBatchTester calls it before looking up a row by serial.
 */
using Newtonsoft.Json;
using BrilaTor.Models.SolderaProductDatabase;
using SQLite;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BrilaTor.Models.DataStore
{
    [Table("SolderaBatchTester")]
    public class SolderaBatchTester
    {
        private static bool isInitialized = false;

        [PrimaryKey, Column("_id")]
        public string Serial { get; set; }

        [Column("smartprogrammers")]
        public string SmartProgrammersJSON { get; set; }

        /// <summary>
        /// Built only once per instance; later changes to SmartProgrammersJSON are not reflected in
        /// this list.
        /// </summary>
        private List<SmartProgrammer> smartProgrammers = null;
        [Ignore]
        public List<SmartProgrammer> SmartProgrammers
        {
            get
            {
                if (smartProgrammers == null)
                {
                    smartProgrammers = new List<SmartProgrammer>();

                    try
                    {
                        // Null or malformed JSON throws inside the try and leaves the list empty
                        // instead of failing the getter.
                        smartProgrammers.AddRange(JsonConvert.DeserializeObject<SmartProgrammer[]>(SmartProgrammersJSON));
                    }
                    catch (Exception)
                    {

                    }
                }

                return smartProgrammers;
            }



        }


        public class SmartProgrammer
        {
            /// <summary>
            /// Maps the JSON keys "id" and "ord" used in SmartProgrammersJSON.
            /// </summary>
            [JsonProperty("id")]
            public string Serial { get; set; }

            [JsonProperty("ord")]
            public int ord { get; set; }
        }

        public async Task<bool> Store()
        {
            try
            {
                // The getter never returns null, so this always rewrites the JSON from the list,
                // deserializing it first if it was not read yet.
                if (SmartProgrammers != null)
                {
                    SmartProgrammersJSON = JsonConvert.SerializeObject(SmartProgrammers.ToArray());
                }

                // The count from InsertOrReplaceAsync is ignored, so true only means no exception
                // occurred.
                await App.Database.InsertOrReplaceAsync(this);

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public static async Task Initialize()
        {
            if (!isInitialized)
            {
                // Without a database the flag stays false, so a later call tries again.
                if (App.Database != null)
                {
                    await App.Database.CreateTableAsync<SolderaBatchTester>();
                    isInitialized = true;
                }
            }
        }


        public static async Task<SolderaBatchTester> GetSolderaBatchTester(string serial)
        {
            if (App.Database != null)
            {
                await Initialize();
                // Returns null when no row has that serial.
                return await App.Database.Table<SolderaBatchTester>().Where(i => i.Serial == serial).FirstOrDefaultAsync();
            }

            return null;
        }
    }
}
