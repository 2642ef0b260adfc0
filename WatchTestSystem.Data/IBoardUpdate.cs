/*
 * Declares a refresh contract for a board view, with fifteen numbered unit refresh methods from
 * UpdateUint0 to UpdateUint14 and updateColor0, which is passed a WPF SolidColorBrush.
 */
namespace WatchTestSystem.Data
{
    public interface IboardUpdate
    {
        void UpdateUint0();
        void updateColor0(System.Windows.Media.SolidColorBrush chargeCurrentForeground);
        void UpdateUint1();
        void UpdateUint2();
        void UpdateUint3();
        void UpdateUint4();
        void UpdateUint5();
        void UpdateUint6();
        void UpdateUint7();
        void UpdateUint8();
        void UpdateUint9();
        void UpdateUint10();
        void UpdateUint11();
        void UpdateUint12();
        void UpdateUint13();
        void UpdateUint14();
    }
}
