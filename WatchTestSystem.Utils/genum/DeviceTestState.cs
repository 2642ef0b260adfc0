/*
 * Steps of one device's test run, numbered 0 to 13. Device_Not_HaveParam is 13 both here and in
 * ParamState, so a cast by number keeps that meaning across the two enums.
 */
namespace WatchTestSystem.Utils.genum
{
    public enum DeviceTestState
    {
        Device_Wait_Test= 0,
        Device_on_Testing = 1,
        Device_on_wait373_response = 2,
        Device_on_wait373_responseError = 3,
        Device_on_recved_response = 4,
        Device_on_Test = 5,
        Device_on_373END_TEST = 6,
        Device_on_send_373END_TEST_response = 7,
        Device_on_wait_373END_TEST_response = 8,
        Device_on_recved_373END_TEST_response = 9,
        Device_end_Test = 10,
        Device_wait_end_Test = 11,
        Device_recved_wait_end_Test = 12,
        Device_Not_HaveParam = 13
    }
}
