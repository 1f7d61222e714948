/*
 * Holds one static ObservableCollection of KeyboardClass items, with static helpers that add,
 * insert, update and remove items and return that same collection, so a bound view sees every
 * change. CreateTasks must run first because it creates the list, and every other static helper
 * dereferences it and throws NullReferenceException while it is null. Calling CreateTasks again
 * replaces the list, and collections handed out earlier stop receiving changes. Each item carries
 * a name, image path, number, avatar image and delete-button visibility, and raises
 * PropertyChanged when these are set.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Meltazo.Utilities
{
    public class KeyboardClass : INotifyPropertyChanged
    {

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// When nothing is subscribed, no event is raised.
        /// </summary>
        protected void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        #region New Observable Collections
        /// <summary>
        /// This list is shared by all instances and static helpers, and it stays null until
        /// CreateTasks runs.
        /// </summary>
        private static ObservableCollection<KeyboardClass> list;
        #endregion

        #region ObservableCollection for My of TasksType
        public static ObservableCollection<KeyboardClass> CreateTasks()
        {
            list = new ObservableCollection<KeyboardClass>();
            return list;
        }
        #endregion

        #region Fields
        /// <summary>
        /// It starts Collapsed, so the delete button stays hidden unless a constructor or the
        /// setter changes it.
        /// </summary>
        private System.Windows.Visibility _LightingDeleteButtonVisibility = System.Windows.Visibility.Collapsed;

        private Image _AvtImage;
        /// <summary>
        /// Default constructor
        /// </summary>
        public KeyboardClass()
        {
            // Only this constructor creates the 50 by 50 avatar image, so items built by the other
            // constructors have a null AvtImage until one is assigned.
            _AvtImage = new Image();
            _AvtImage.Width = 50;
            _AvtImage.Height = 50;
        }


        #endregion
        #region Parameterized constructors
        /// <summary>
        /// Constructors
        /// </summary>
        /// <param name="name">name which you want to add</param>
        /// <param name="img">images which you want to add</param>
        public KeyboardClass(string name, string img, System.Windows.Visibility Vs)
        {
            _Name = name;
            _imagePath = img;
            _LightingDeleteButtonVisibility = Vs;
        }

        public KeyboardClass(int Number)
        {
            // Only the number is set, so Name and ImagePath stay null.
            _Num = Number;
        }
        #endregion
        #region Add items in Observable collection My of TasksType
        public static ObservableCollection<KeyboardClass> AddMyItem(string name, string img, System.Windows.Visibility VS)
        {
            list.Add(new KeyboardClass(name, img, VS));

            return list;
        }

        public static ObservableCollection<KeyboardClass> UpdatePersonalItem(string img)
        {
            int count = list.Count;
            // This updates the last item; on an empty list count - 1 is -1 and the indexer throws
            // ArgumentOutOfRangeException.
            list[count - 1].ImagePath = img;
            return list;
        }
        //Personal Add Item
        public static ObservableCollection<KeyboardClass> AddPersonalItem(string name, string img,System.Windows.Visibility VS)
        {
            int count = list.Count;
            // Inserting at Count puts the item at the end, the same as Add.
            list.Insert(count, new KeyboardClass(name, img,VS));
            return list;
        }

        public static ObservableCollection<KeyboardClass> DeletePersonalItem()
        {
            int count = list.Count;

            // This removes the last item and throws ArgumentOutOfRangeException when the list is
            // empty.
            list.RemoveAt(count - 1);
            return list;
        }

        public static ObservableCollection<KeyboardClass> AddMyItemDepentOnNumber(int index, string name, string img, System.Windows.Visibility VS)
        {

            // index must be between 0 and Count inclusive, otherwise Insert throws
            // ArgumentOutOfRangeException.
            list.Insert(index, new KeyboardClass(name, img,VS));

            return list;
        }

        public static ObservableCollection<KeyboardClass> CountNum()
        {
            int num = list.Count;
            return list;
        }

        public static ObservableCollection<KeyboardClass> CurrentName(string name)
        {
            int number = list.Count;
            int index;
            // The bound is taken before the loop, so items appended inside it are not scanned.
            for (int count = 0; count < number; count++)
            {
                // The comparison is case-sensitive against the upper-cased argument, so only names
                // already stored in upper case match, and a null name throws here. With three
                // items where item 1 is named "KEY" and name is "key", one item with Num 1 is
                // appended.
                if (list[count].Name == name.ToUpper())
                {
                    index = count;
                    list.Add(new KeyboardClass(index));
                }
            }
            return list;
        }
        public System.Windows.Visibility LightingDeleteButtonVisibility
        {
            get { return _LightingDeleteButtonVisibility; }
            set
            {
                // PropertyChanged is raised only when the value actually changes.
                if (_LightingDeleteButtonVisibility != value)
                {
                    _LightingDeleteButtonVisibility = value;
                    OnPropertyChanged("LightingDeleteButtonVisibility");
                }
            }
        }

        public static ObservableCollection<KeyboardClass> DeleteMyItemDepentOnNumber(int index)
        {

            // An out-of-range index is ignored and the list is returned unchanged.
            if (index >= 0 && index < list.Count)
            {

                list.RemoveAt(index);

            }
            return list;
        }

        public static ObservableCollection<KeyboardClass> DeleteAllMyItemDepentOnNumber()
        {
            int number = list.Count;

            // Removing from the end raises one Remove notification per item rather than the single
            // Reset that Clear would raise.
            for (int i = number-1; i >=0 ; i--)
            {
                list.RemoveAt(i);
            }

            return list;
        }

        #endregion

        public Image AvtImage
        {
            get
            {
                return _AvtImage;
            }
            set
            {
                _AvtImage = value;
                OnPropertyChanged("AvtImage");
            }
        }

        private string _imagePath;

        /// <summary>
        /// Property
        /// </summary>
        public string ImagePath
        {
            get
            {
                return _imagePath;
            }
            set
            {
                _imagePath = value;
                OnPropertyChanged("ImagePath");
            }
        }

        #region number

        private int _Num;


        public int Num
        {
            get
            {
                return _Num;
            }
            set
            {
                _Num = value;
                OnPropertyChanged("Num");
            }
        }

        #endregion

        #region Name
        private string _Name;
        /// <summary>
        /// Name Property
        /// </summary>
        public string Name
        {
            get { return _Name; }
            set
            {
                if (_Name != value)
                {
                    _Name = value;
                    OnPropertyChanged("Name");
                }
            }
        }

        #endregion



        #region Validation
        /// <summary>
        /// Error Property
        /// </summary>
        public string Error
        {
            // The same fixed text is returned whatever the item's state.
            get { return "...."; }
        }


        /// <summary>
        /// Validation message for the given property
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                return Validate(columnName);
            }
        }

        private string Validate(string propertyName)
        {

            string result = string.Empty;
            switch (propertyName)
            {
                case "Name":
                    // A request for Name always yields "Error", even when a name is set, and any
                    // other property name yields an empty string.
                    result = "Error";
                    break;
            }
            return result;
        }

        #endregion
    }
}
