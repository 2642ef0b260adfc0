/*
 * Edit dialog for a TestItem that holds valueCount pairs of lower and upper compare values. The
 * constructor copies each pair into allModifyValue_min and allModifyValue_max, and the selector
 * lists the entries. EqualString_min and EqualString_max read and write the pair at the selected
 * index, and the selection handler raises their change notifications to refresh them. Edits stay
 * in the two lists, which this class never writes back to the TestItem, so callers check OperCode
 * and then read them through getMinString/getMaxString.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using WatchTestSystem.Utils.param.JSON;
using System.ComponentModel;

namespace WatchTestWindControl
{
    /// <summary>
    /// ModifyRangeTestUint.xaml 的交互逻辑
    /// </summary>
    public partial class ModifyRangeTestUint : Window, INotifyPropertyChanged
    {
        /// <summary>
        /// Working copies of the lower and upper compare values, one element per entry index
        /// 0..valueCount-1, filled in the constructor.
        /// </summary>
        public List<string> allModifyValue_min;
        public List<string> allModifyValue_max;

        /// <summary>
        /// Builds a new collection on every read, labelling entries from 1; valueCount 3 gives
        /// "第1项", "第2项", "第3项". Assignments are discarded.
        /// </summary>
        public ObservableCollection<string> ListTotal
        {
            get
            {
                ObservableCollection<string> iTotal = new ObservableCollection<string>();
                for (int i = 0; i < _testItemIn.valueCount; i++)
                {
                    iTotal.Add(string.Format("第{0}项", i + 1));
                }
                return iTotal;
            }
            set { }
        }

        /// <summary>
        /// Returns the edited lower value at index. An index outside 0..valueCount-1 throws
        /// ArgumentOutOfRangeException from the list.
        /// </summary>
        public string getMinString(int index)
        {
            return this.allModifyValue_min[index];
        }
        public string getMaxString(int index)
        {
            return this.allModifyValue_max[index];
        }



        private WatchTestSystem.Utils.param.JSON.TestItem _testItemIn;
        //标题对象的getter和setter
        public string Title
        {
            get
            {
                return lblTitle.Text;
            }
            set
            {
                this.lblTitle.Text = value;
            }
        }
        public WatchTestSystem.Utils.param.JSON.TestItem TestItemIn
        {
            get
            {
                return this._testItemIn;
            }
            set
            {
                this._testItemIn = value;
            }
        }
        /// <summary>
        /// Read-only pass-through of the item's compareTypeProp; the setter discards values.
        /// </summary>
        public string CompareTypeName
        {
            get
            {
                return _testItemIn.compareTypeProp;
            }
            set
            {

            }
        }
        //显示方法
        public static bool? Show(string title, string msg)
        {
            AddUserWin win = new AddUserWin() { Title = title };
            return win.ShowDialog();
        }

        /// <summary>
        /// Reads the lower value of the selected entry. With no selection, SelectedIndex is -1, the
        /// indexer throws, and the getter returns an empty string. The setter writes into the
        /// selected slot and relies on the constructor's initial selection of index 0.
        /// </summary>
        public string EqualString_min
        {
            get
            {
                try
                {
                    int index = selectItemIndex.SelectedIndex;
                    return this.allModifyValue_min[index];

                }
                catch (Exception)
                {
                    return "";
                }
            }
            set
            {
                int index = selectItemIndex.SelectedIndex;
                this.allModifyValue_min[index] = value;

            }
        }
        /// <summary>
        /// Upper-value counterpart of EqualString_min, backed by allModifyValue_max.
        /// </summary>
        public string EqualString_max
        {
            get
            {
                try
                {
                    int index = selectItemIndex.SelectedIndex;
                    return this.allModifyValue_max[index];

                }
                catch (Exception)
                {
                    return "";
                }
            }
            set
            {
                int index = selectItemIndex.SelectedIndex;
                this.allModifyValue_max[index] = value;

            }
        }


        #region 构造器
        /// <summary>
        /// Both lists are filled before InitializeComponent so bindings find them populated.
        /// SelectedIndex is set to 0 afterwards because the selector only exists once
        /// InitializeComponent has run.
        /// </summary>
        public ModifyRangeTestUint(WatchTestSystem.Utils.param.JSON.TestItem testItem)
        {
            this._testItemIn = testItem;
            this._itemName = _testItemIn.name;
            allModifyValue_min = new List<string>();
            for (int i = 0; i < _testItemIn.valueCount; i++)
            {
                allModifyValue_min.Add(_testItemIn.getCompareValue_min(i));
            }
            allModifyValue_max = new List<string>();
            for (int i = 0; i < _testItemIn.valueCount; i++)
            {
                allModifyValue_max.Add(_testItemIn.getCompareValue_max(i));
            }
            InitializeComponent();
            selectItemIndex.SelectedIndex = 0;
            cancelBtn.Content = "取消";
            confirmBtn.Content = "确认";

        }

        #endregion

        #region 比较项名称的getter和setter
        private string _itemName;
        public string ItemName
        {
            get
            {
                return this._itemName;
            }
            set
            {
                this._itemName = value;
            }
        }
        #endregion

        #region 比较值下限名称的getter和setter
        private string _compareString_min;

        public string CompareString_MIN
        {
            get
            {
                return this._compareString_min;
            }
            set
            {
                this._compareString_min = value;
            }
        }
        #endregion

        #region 比较值上限名称的getter和setter
        private string _compareString_max;

        public string CompareString_MAX
        {
            get
            {
                return this._compareString_max;
            }
            set
            {
                this._compareString_max = value;
            }
        }
        #endregion

        public static bool? Show(string msg)
        {
            AddUserWin win = new AddUserWin();
            return win.ShowDialog();
        }
        #region Button点击事件的实现

        /// <summary>
        /// Only records CLOSE_CANCLE. The lists keep any edits, so callers must check OperCode
        /// before using them.
        /// </summary>
        private void btn_Cancel_Click(object sender, RoutedEventArgs e)
        {
            operCode = operResult.CLOSE_CANCLE;
            this.Close();
        }

        /// <summary>
        /// No validation is done here: any text in the lists is accepted.
        /// </summary>
        private void btn_OK_Click(object sender, RoutedEventArgs e)
        {
            operCode = operResult.CLOSE_OK;
            this.Close();
            
        }
        #endregion

        #region 拖动窗体时间的实现和"X"退出按钮的实现
        private void panel_Title_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ButtonState == MouseButtonState.Pressed)
            {
                this.DragMove();
            }
        }
        private void btn_Close_Click(object sender, RoutedEventArgs e)
        {
            operCode = operResult.CLOSE_NONE;
            this.Close();
        }
        #endregion

        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string name)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(name));
            }

        }


        #region 定义弹出窗体操作状态
        // 弹出窗体最终操作的状态值
        private operResult operCode;
        // 获得窗体操作状态的属性
        public operResult OperCode
        {
            get
            {
                return operCode;
            }
            set
            {
                this.operCode = value;
            }

        }
        #endregion

        /// <summary>
        /// Re-raises both value properties so the bound fields show the newly selected entry's
        /// pair.
        /// </summary>
        private void selectItemIndex_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            int index = selectItemIndex.SelectedIndex;
            OnPropertyChanged("EqualString_min");
            OnPropertyChanged("EqualString_max");


        }
    }
}
