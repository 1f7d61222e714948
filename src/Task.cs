/*
 * Keeps one static observable list of items that the UI binds to, plus per-item properties for
 * name, image path, number and the visibility of delete and install buttons. CreateTasks must run
 * first: until then the list is null and most static members throw. Each static helper changes
 * that same list and returns it, so the collection's change notifications reach whatever is bound
 * to it. Items raise PropertyChanged for their own property edits.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Meltazo
{
    public class Task : INotifyPropertyChanged
    {

        #region INotifyPropertyChanged Members
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion

        #region 변수
        /// <summary>
        /// Shared by every caller; CreateTasks swaps in a new empty instance, after which
        /// collections handed out earlier no longer receive updates.
        /// </summary>
        private static ObservableCollection<Task> list;
        private Image _AvtImage;
        private string _imagePath;
        private uint _Tag;
        private int _Num;
        private string _Name;
        #endregion

        public static ObservableCollection<Task> CreateTasks()
        {

            list = new ObservableCollection<Task>();


            return list;
        }

        /// <summary>
        /// Both buttons start collapsed; only the three-argument constructor sets the delete button
        /// from its argument.
        /// </summary>
        private Visibility _LightingDeleteButtonVisibility = Visibility.Collapsed;
        private Visibility _LightingInstallButtonVisibility = Visibility.Collapsed;

        #region 생성자
        public Task()
        {
            // Only this constructor creates the 50 by 50 Image; the other constructors leave
            // AvtImage null.
            _AvtImage = new Image();
            _AvtImage.Width = (double)50;
            _AvtImage.Height = (double)50;
        }

        /// <summary>
        /// Equalizer 정보생성..
        /// </summary>
        public Task(string name, string img, Visibility Vs)
        {
            _Name = name;
            _imagePath = img;
            this._LightingDeleteButtonVisibility = Vs;
            this._LightingInstallButtonVisibility = Visibility.Collapsed;
        }
        public Task(int Number)
        {
            // Sets only Num, leaving Name and ImagePath null; CurrentName adds items built this
            // way.
            _Num = Number;
        }
        #endregion

        


        #region  Equalizer 리스트에 추가하고 삭제하는 항목
        /// <summary>
        /// 해당Eq item을 리스트에 추가합니다.
        /// </summary>
        public static ObservableCollection<Task> AddMyItem(string name, string img, Visibility VS)
        {
            // The stored name is what GetTranslatedUIString returns, not the raw argument, unlike
            // AddPersonalItem and AddMyItemDepentOnNumber.
            string customname = MeltazoUtil.GetTranslatedUIString(name);

            list.Add(new Task(customname, img, VS));
            return list;
            
        }

        

        public static ObservableCollection<Task> UpdatePersonalItem( string img)
        {
            int nTaskItem = list.Count;
            // Changes the last item's image; on an empty list the index is -1 and the indexer
            // throws ArgumentOutOfRangeException.
            list[nTaskItem - 1].ImagePath = img;
            return list;
        }

        #region Install Button을 보이게 하는 함수....
        /// <summary>
        /// Index를 받아 Lighting Profile Install 버튼의 표시 상태를 설정합니다.
        /// </summary>
        public static ObservableCollection<Task> ShowInstallButton(int index, Visibility AVisibility)
        {
            // An out-of-range index is ignored and the list comes back unchanged.
            if (index >= 0 && index < Task.list.Count)
            {
                Task.list[index].LightingInstallButtonVisibility = AVisibility;
            }
            return list;
        }
        #endregion
        
       

        public static int GetCount()
        {
            return list.Count;
        }

        /// <summary>
        /// 해당Eq item을 리스트에 추가합니다.
        /// </summary>
        public static ObservableCollection<Task> AddPersonalItem(string name, string img, Visibility VS)
        {
            int n = list.Count;
            // Inserting at Count appends, the same as Add.
            list.Insert(n, new Task(name, img, VS));
            return list;
        }

        /// <summary>
        /// 해당Eq item을 삭제합니다.
        /// </summary>
        public static ObservableCollection<Task> DeletePersonalItem()
        {
            int n = list.Count;
            // Removes the last item; an empty list makes RemoveAt throw.
            list.RemoveAt(n - 1);
            return list;
        }

        public static ObservableCollection<Task> AddMyItemDepentOnNumber(int  index, string name, string img, Visibility VS)
        {
            // The index must lie between 0 and Count inclusive, or Insert throws.
            list.Insert(index, new Task(name, img, VS));
            return list;
        }

        public static ObservableCollection<Task> CountNum()
        {
            int returnN = list.Count;
            return list;
        }

        public static ObservableCollection<Task> CurrentName(string name)
        {
            int CurrentIndex;
             int n = list.Count;

            // The bound n is taken before the loop, so items appended inside it are not revisited.
            // Matching is exact against the upper-cased argument: with names EQ and POP,
            // CurrentName("pop") matches index 1 and appends Task(1), leaving three items.
            for (int i=0;i<n;i++)
            {
                if (list[i].Name == name.ToUpper())
                {
                    CurrentIndex =i;
                    list.Add(new Task(CurrentIndex));
                }
            }

         
            return list;
        }

        public Visibility LightingDeleteButtonVisibility
        {
            get { return _LightingDeleteButtonVisibility; }
            set
            {
                // Raises only on a real change, unlike ImagePath, Tag and Num, which raise on
                // every set.
                if (_LightingDeleteButtonVisibility != value)
                {
                    _LightingDeleteButtonVisibility = value;
                    OnPropertyChanged("LightingDeleteButtonVisibility");
                }
            }
        }

        public Visibility LightingInstallButtonVisibility
        {
            get { return _LightingInstallButtonVisibility; }
            set
            {
                if (_LightingInstallButtonVisibility != value)
                {
                    _LightingInstallButtonVisibility = value;
                    OnPropertyChanged("LightingInstallButtonVisibility");
                }
            }
        }

        /// <summary>
        /// Lightingnumber를 받아 순서대로 해당항목을 지웁니다.
        /// </summary>
         public static ObservableCollection<Task> DeleteMyItemDepentOnNumber(int index)
        {
             
             // Out-of-range indexes are ignored instead of throwing.
             if(index >= 0 && index < list.Count )
                list.RemoveAt(index);
             return list;

        }

         public static ObservableCollection<Task> DeleteAllMyItemDepentOnNumber()
         {
             // Apart from CreateTasks, this is the only static helper that tolerates a null list,
             // handing null back.
             if (list == null)
                 return list;

                 int n = list.Count;

                 if (n <= 0)
                     return list;

                 // Removes from the end one item at a time, so subscribers get one removal
                 // notification per item rather than a reset.
                 for (int i = (n - 1); i >= 0; i--)
                 {
                     list.RemoveAt(i);
                 }

             return list;
             
         }        

        #endregion
        #region 외부접근가능한 속성
        public Image AvtImage
        {
            get { return _AvtImage; }
            set
            {
                _AvtImage = value;
                OnPropertyChanged("AvtImage");
            }
        }

        public string ImagePath
        {
            get { return _imagePath; }
            set
            {
                _imagePath = value;
                OnPropertyChanged("ImagePath");
            }
        }
        public uint Tag
        {
            get { return _Tag; }
            set
            {
                _Tag = value;
                OnPropertyChanged("Tag");
            }
        }
        public int Num
        {
            get { return _Num; }
            set
            {
                _Num = value;
                OnPropertyChanged("Num");
            }
        }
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

        public string Error
        {
            // Always the same fixed text, whatever the item's state.
            get { return "...."; }
        }

        public string this[string columnName]
        {
            get
            {
                // Delegates to Validate, so the result depends only on the column name.
                return Validate(columnName);
            }
        }
        #endregion


        /// <summary>
        /// Validation
        /// </summary>
        /// <param name="propertyName"></param>
        /// <returns></returns>
        string Validate(string propertyName)
        {

            string error = string.Empty;

            // Only "Name" yields "Error"; every other property name yields an empty string.
            switch (propertyName)
            {
                case "Name":
                    error = "Error";
                    break;
            }

            return error;
        }




    }
}
