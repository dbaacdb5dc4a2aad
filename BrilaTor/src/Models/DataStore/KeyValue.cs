/*
 * Stores string settings as key/value rows in SQLite and hands out one shared instance per key. On
 * its first call, GetKey creates the table, loads every row into a static dictionary and
 * subscribes to each row's PropertyChanged. Assigning a new Value raises that event, and the
 * static handler then calls Store. Callers therefore persist a setting just by setting Value on
 * the instance GetKey returned.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using SQLite;
using HtmlAgilityPack;
using System.Collections.Generic;
using BrilaTor.Models.SolderaProductDatabase;
using BrilaTor.Interfaces;

namespace BrilaTor.Models.DataStore
{
    [Table("key_values")]
	public class KeyValue:INotifyPropertyChanged
	{
        private static bool isInitialized = false;
        private string key;
        private string value = string.Empty;
		/// <summary>
		/// One shared instance per key. It is filled from the table on the first GetKey and grows
		/// as unknown keys are requested.
		/// </summary>
		private static Dictionary<string, KeyValue> KeyValues = new Dictionary<string, KeyValue>();

        public KeyValue()
        {
        }

        public KeyValue(string key, string value)
        {
            this.key = key;
            this.value = value;
        }

        [PrimaryKey, Column("key")]
        public string Key
        {
            get => key;
            set
            {
                // Only the first non-null assignment sticks, so a key cannot be renamed once set.
                // Rows loaded by SQLite use the parameterless constructor and receive their key
                // here.
                key = key ?? value;
            }
        }

        [Column("value")]
        public string Value
        {
            get => value;
            set
            {
                // Raising the event only on a real change avoids a database write when the same
                // value is assigned again.
                if (!Value.Equals(value))
                {
                    this.value = value;
                    OnPropertyChanged();
                }
            }
        }

        public async System.Threading.Tasks.Task<bool> Store()
        {
            if ((App.LogLevel & LogLevel.Development) != 0)
                System.Diagnostics.Debug.WriteLine("--> Database: Store KeyValue...");

            return (await App.Database.InsertOrReplaceAsync(this) > 0);
        }

        #region INotifyPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;
		protected void OnPropertyChanged([CallerMemberName] string propertyName = "")
		{
			var handler = PropertyChanged;
			if (handler != null)
				handler(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion

        /// <summary>
        /// Get KeyValue
        /// </summary>
        /// <param name="key">the Key of KeyValue</param>
        /// <returns></returns>
        public static async System.Threading.Tasks.Task<KeyValue> GetKey(string key)
        {
            if (App.Database == null)
                return null;

            // The table is loaded only once; rows added to it later by other code are not picked
            // up into the dictionary.
            if (!isInitialized)
            {
                await App.Database.CreateTableAsync<KeyValue>();
                isInitialized = true;

                var keys = await App.Database.Table<KeyValue>().ToArrayAsync();

                if ((App.LogLevel & LogLevel.Development) != 0)
                    System.Diagnostics.Debug.WriteLine("--> Database: Get KeyValue...");

                if (keys != null)
                {
                    foreach (KeyValue x in keys)
                    {
                        // Subscribing here makes every later Value change on this row persist
                        // through KeyValue_PropertyChanged.
                        x.PropertyChanged += KeyValue_PropertyChanged;
                        KeyValues.Add(x.Key, x);
                    }
                }
            }

            if (!KeyValues.ContainsKey(key))
            {
                // A missing key gets an empty value and is not written to the table until its
                // Value changes.
                var kv = new KeyValue(key, string.Empty);
                kv.PropertyChanged += KeyValue_PropertyChanged;
                KeyValues.Add(key, kv);
            }
            return KeyValues[key];
        }

        /// <summary>
        /// Because this is async void, Store runs in the background: the Value setter returns
        /// before the write finishes, and the setter's caller never sees a failure.
        /// </summary>
        private static async void KeyValue_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (sender is KeyValue)
            {
                await (sender as KeyValue).Store();
            }
        }
    }
}
