/*
 * Keeps a static observable list of profile or preset items, each with a name, optional numeric
 * tag, image path, number and a second AliveName string. CreateTasks must run first; until then
 * the shared list is null and most static helpers throw. The helpers add, look up, update and
 * remove items in that one list and return it, so collection and property change notifications
 * reach bound views.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;


namespace Meltazo
{
    public class Task1 : INotifyPropertyChanged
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
        /// Shared by all callers and replaced wholesale by CreateTasks, which leaves earlier
        /// returned collections untouched by later changes.
        /// </summary>
        private static ObservableCollection<Task1> list;
        private Image _AvtImage;
        private string _imagePath;
        private uint _Tag;
        private int _Num;
        private string _Name;
        private string _AliveName;
        #endregion

        public static ObservableCollection<Task1> CreateTasks()
        {

            list = new ObservableCollection<Task1>();


            return list;
        }
        #region 생성자
        public Task1()
        {
            // Only the parameterless constructor creates a 50 by 50 Image; items built by the
            // helpers have AvtImage null.
            _AvtImage = new Image();
            _AvtImage.Width = (double)50;
            _AvtImage.Height = (double)50;
        }

        /// <summary>
        /// Equalizer 정보생성..
        /// </summary>
        public Task1(string name, string img)
        {
            // Tag stays 0 for items made with this constructor.
            _Name = name;
            _imagePath = img;
        }

        public Task1(string name, uint nTag, string img)
        {
            _Name = name;
            _Tag = nTag;
            _imagePath = img;
        }

        #endregion

        #region  Equalizer 리스트에 추가하고 삭제하는 항목
        /// <summary>
        /// 해당Eq item을 리스트에 추가합니다.
        /// </summary>
        public static ObservableCollection<Task1> AddMyItem(string name, string img)
        {
           
            list.Add(new Task1(name, img));

           

            return list;
        }
        
      

        public static ObservableCollection<Task1> AddMyItemWithTag(string name, uint nTag, string img)
        {
            // Keeps the caller's tag with the item, unlike AddMyItem, which leaves it at 0.
            list.Add(new Task1(name, nTag, img));

          
             return list;
        }

       

        

       

        /// <summary>
        /// EQ Preset Count를 리턴합니다.
        /// </summary>
        public static int GetCount()
        {
            // Throws NullReferenceException before CreateTasks has run.
            return list.Count;
        }

       
        /// <summary>
        /// Index에 명시된 프로필에 대한 이름을 복귀합니다.
        /// </summary>
        public static string GetProfileName(int index)
        {
            // Out-of-range indexes return an empty string instead of throwing, so callers cannot
            // tell that case apart from an item whose name is empty.
            if (index >= 0 && index < list.Count)
            {
                return list[index].Name;
            }
            return "";
        }

     
      
       

        /// <summary>
        /// 해당Profile item의 이미지를 업데이트합니다.
        /// </summary>
        public static ObservableCollection<Task1> UpdateMyItem(string name, string img)
        {
            int n = list.Count;

            // Every item with an exactly matching name is updated, so duplicate names all get the
            // new image; no match changes nothing.
            for (int i = 0; i < n; i++)
            {
                if (list[i].Name == name)
                {
                    list[i].ImagePath = img;
                }
            }

            return list;
        }

        /// <summary>
        /// 해당Profile item의 이미지를 업데이트합니다.
        /// (EQ Preset Index에 의한 업데이트 필요함)
        /// </summary>
        public static ObservableCollection<Task1> UpdateMyItem(int ASlotIndex, string img)
        {
            int n = list.Count;

            // A slot index outside the list is ignored.
            if (ASlotIndex >= 0 && ASlotIndex < n)
            {
              list[ASlotIndex].ImagePath = img;
            }
                
            return list;
        }

        

        public static ObservableCollection<Task1> AddMyItemDepentOnNumber(int index, string name, string img)
        {
            // The index must be between 0 and Count inclusive, or Insert throws.
            list.Insert(index, new Task1(name, img));
            return list;
        }

        /// <summary>
        /// Index에 해당하는 항목을 지웁니다.
        /// </summary>
        public static ObservableCollection<Task1> DeleteMyItemDepentOnNumber(int index)
        {

            // There is no range check here, unlike the update helpers: an invalid index makes
            // RemoveAt throw ArgumentOutOfRangeException.
            list.RemoveAt(index);
            return list;

        }

        public static ObservableCollection<Task1> DeleteAllMyItemDepentOnNumber()
        {
            // Returns null when CreateTasks has not run, instead of throwing.
            if (list == null)
                return list;

            int n = list.Count;

            if (n <= 0)
                return list;

            // Removing from the end gives one removal notification per item.
            for (int i = (n - 1); i >= 0; i--)
            {
                list.RemoveAt(i);
            }

            return list;

        }        

    

        public static ObservableCollection<Task1> CountNum()
        {

            

           


            return list;
        }

        public static ObservableCollection<Task1> CurrentName(int index)
        {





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
                // Name and AliveName raise only on a real change; the other setters raise on every
                // assignment.
                if (_Name != value)
                {
                    _Name = value;
                    OnPropertyChanged("Name");
                }
            }
        }

        public string AliveName
        {
            get { return _AliveName; }
            set
            {
                if (_AliveName != value)
                {
                    _AliveName = value;
                    OnPropertyChanged("AliveName");
                }
            }
        }


        public string Error
        {
            // Fixed text regardless of the item's state.
            get { return "...."; }
        }

        public string this[string columnName]
        {
            get
            {
                // Validation depends only on the column name, never on the stored values.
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

            switch (propertyName)
            {
                // Only "Name" reports "Error"; any other column gets an empty string.
                case "Name":
                    error = "Error";
                    break;
            }

            return error;
        }
    }
      

}
