/*
 * Builds the list of function rows shown for a locomotive. Running LoadItemsCommand clears
 * Functions and refills it with one row per function slot 0 to 28. A slot whose function exists
 * gets a full row, and any other slot gets a placeholder row. The IsBusy flag keeps a second load
 * from starting while one is running. When CurrentObject is not a Locomotive, the list stays
 * empty.
 */
using BrilaTor.Models.Abstracts;
using BrilaTor.Models.Cars;
using BrilaTor.Models.Decoders;
using System;
using System.Collections.ObjectModel;
using Xamarin.Forms;

namespace PriteDor.ViewModels.FunctionKeys
{
    public class FunctionOverviewViewModel : BaseViewModel
    {
        public ObservableCollection<FunctionLineItem> Functions { get; set; }
        public Command LoadItemsCommand { get; set; }
        public object CurrentObject { get; private set; }
        public FunctionOverviewViewModel(object currentObject)
        {
            CurrentObject = currentObject;
            Title = "Functions Overview";
            Functions = new ObservableCollection<FunctionLineItem>();

            // Nothing is loaded in the constructor, so Functions stays empty until this command is
            // executed.
            LoadItemsCommand = new Command(() => ExecuteLoadItemsCommand());
        }

        void ExecuteLoadItemsCommand()
        {
            // IsBusy is reset in finally, so an exception does not block later loads.
            if (IsBusy)
                return;

            IsBusy = true;
            try
            {
                // Clearing first keeps repeated loads from duplicating rows.
                Functions.Clear();

                if (CurrentObject is Locomotive currentLocomotive)
                {
                    // Get the maximum number of functions.
                    int maxFunctions = 29;

                    // Add regular items and dummy items to the Functions collection.
                    for (byte i = 0; i < maxFunctions; i++)
                    {
                        // Each slot always adds exactly one row, so a locomotive yields 29 rows.
                        // For example, if slot 5 has no function, row 5 is a placeholder with
                        // Number 5.
                        Function temp = currentLocomotive.GetFunction(i);
                        if (temp == null)
                        {
                            Functions.Add(new FunctionLineDummyItem(i));//create empty lines
                        }
                        else
                        {
                            Functions.Add(new FunctionLineItem(temp));
                        }
                    }
                } 
            }
            catch (Exception)
            {
            }
            finally
            {
                IsBusy = false;
            }
        }
        public class FunctionLineItem
        {
            public Function Function { get; private set; }
            /// <summary>
            /// Both constructors overwrite the -1 default.
            /// </summary>
            public int Number { get; private set; } = -1;
            public string Name { get; set; } = string.Empty;
            public string Icon { get; set; } = string.Empty;

            public FunctionLineItem(int number, string name, string icon)
            {
                Number = number;
                Name = name;
                Icon = icon;
            }
            public FunctionLineItem(Function function)
            {
                Function = function;
                Number = function.Number;
                Name = function.Name.Translation;
                Icon = function.RailcomIcon.ToString();
            }
        }
        public class FunctionLineDummyItem : FunctionLineItem
        {
            /// <summary>
            /// Placeholder rows use the name "NotSet" and an empty icon, and their Function stays
            /// null.
            /// </summary>
            public FunctionLineDummyItem(int number) : base(number, "NotSet", "")
            {
            }
        }
    }
}
