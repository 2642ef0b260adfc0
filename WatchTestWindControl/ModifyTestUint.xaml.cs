/*
 * Edit dialog for a TestItem with one compare value per entry. The constructor copies
 * getCompareValue(i) for each of the valueCount entries into allModifyValue, and the selector
 * lists entry names from getItemName(0, i). EqualString reads and writes the value at the selected
 * index. Edits remain in allModifyValue and are not written back to the TestItem here, so callers
 * check OperCode and then read the list.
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
    /// ModifyTestUint.xaml 的交互逻辑
    /// </summary>
    public partial class ModifyTestUint : Window, INotifyPropertyChanged
    {
        /// <summary>
        /// Working copy of the compare values, indexed 0..valueCount-1.
        /// </summary>
        public List<string> allModifyValue;

        /// <summary>
        /// Rebuilt on each read from the item's names, always passing 0 as the first argument to
        /// getItemName; assignments are discarded.
        /// </summary>
        public ObservableCollection<string> ListTotal
        {
            get
            {
                ObservableCollection<string> iTotal = new ObservableCollection<string>();
                for (int i = 0; i < _testItemIn.valueCount; i++)
                {
                    iTotal.Add(_testItemIn.getItemName(0, i));
                }
                return iTotal;
            }
            set { }
        }
        /// <summary>
        /// Both accessors return the same entry of allModifyValue, since this dialog keeps one
        /// value per index.
        /// </summary>
        public string getMinString(int index)
        {
            return this.allModifyValue[index];
        }
        public string getMaxString(int index)
        {
            return this.allModifyValue[index];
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
        /// Reads the selected entry's value and returns an empty string when the index is invalid,
        /// for instance -1 before anything is selected. The setter writes into that slot without
        /// such a fallback.
        /// </summary>
        public string EqualString
        {
            get
            {
                try
                {
                    int index = selectItemIndex.SelectedIndex;
                    return this.allModifyValue[index];

                }
                catch (Exception)
                {
                    return "";
                }
            }
            set
            {
                int index = selectItemIndex.SelectedIndex;
                this.allModifyValue[index] = value;

            }
        }


        #region 构造器
        /// <summary>
        /// allModifyValue is filled before InitializeComponent, and selecting index 0 afterwards
        /// gives EqualString a valid slot from the start.
        /// </summary>
        public ModifyTestUint(WatchTestSystem.Utils.param.JSON.TestItem testItem)
        {
            this._testItemIn = testItem;
            this._itemName = _testItemIn.name;
            allModifyValue = new List<string>();
            for (int i = 0; i < _testItemIn.valueCount; i++)
            {
                allModifyValue.Add(_testItemIn.getCompareValue(i));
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

        private void btn_Cancel_Click(object sender, RoutedEventArgs e)
        {
            operCode = operResult.CLOSE_CANCLE;
            this.Close();
        }

        /// <summary>
        /// Closes with CLOSE_OK without checking the entered values.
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
        /// <summary>
        /// Closing via X reports CLOSE_NONE, distinct from Cancel's CLOSE_CANCLE.
        /// </summary>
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
        /// Raises EqualString so the bound field re-reads the value for the new selection.
        /// </summary>
        private void selectItemIndex_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            int index = selectItemIndex.SelectedIndex;
            OnPropertyChanged("EqualString");

        }
    }
}
