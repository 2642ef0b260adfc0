/*
 * Stages one test unit passes through. It waits, captures white and purple screen images, and
 * scans a code. It then connects over Bluetooth, runs the automated test and shows a result
 * screen. Per the stage notes, the last member returns the unit to the first after a six-second
 * timer. The numbers 1 to 5 described under UINT_CHARGE_AND_CAPTURE_STATE are outcomes within that
 * stage, separate from its own enum value of 5.
 */
namespace WatchTestSystem.Utils.genum
{
    /// <summary>
    /// Members are declared in stage order and valued 1 to 13 in steps of one, though written in
    /// hex. They are ordinals, not bit flags, so OR-ing two gives another stage's value, e.g. 1 | 2
    /// gives 3, UINT_START_CAPTURE_STATE.
    /// </summary>
    public enum UintStateEnum
    {
        /// <summary>
        /// No member has the value 0, so a default-initialised field of this type holds no stage
        /// until it is set.
        /// </summary>
        UINT_WAIT_TEST_STATE = 0x00000001,   //UINT_WAIT_TEST_STATE:等待测试阶段
                                             //UINT_WAIT_TEST_STATE标志：无
        UINT_WAIT_START_TEST_CMD_STATE = 0x00000002,   //UINT_WAIT_START_TEST_CMD_STATE:等待开始抓拍白色图片阶段。
                                                       //UINT_WAIT_START_TEST_CMD_STATE标志：等待框线绘制窗口中收到Start_Test消息。

        UINT_START_CAPTURE_STATE = 0x00000003,   //UINT_START_CAPTURE_STATE:开始抓拍白色图片阶段
                                                 //UINT_START_CAPTURE_STATE标志：开始抓拍，抓拍完设置UINT_START_CAPTURE_STATE_END标志

        UINT_START_CAPTURE_STATE_END = 0x00000004,   //UINT_START_CAPTURE_STATE_END:抓拍白色图片完成阶段
                                                     //UINT_START_CAPTURE_STATE_END标志：手表从白屏切换到黑屏，截完图后，设置UINT_CHARGE_AND_CAPTURE_STATE标志

        UINT_CHARGE_AND_CAPTURE_STATE = 0x00000005,   //UINT_CHARGE_AND_CAPTURE_STATE: 发送白图截图完成成功 
                                                      //UINT_CHARGE_AND_CAPTURE_STATE标志：   UINT_CHARGE_AND_CAPTURE_STATE==1 ，但是抓拍白图片失败
                                                      //UINT_CHARGE_AND_CAPTURE_STATE标志：   UINT_CHARGE_AND_CAPTURE_STATE==3 ，抓拍紫图完成失败
                                                      //UINT_CHARGE_AND_CAPTURE_STATE标志：   UINT_CHARGE_AND_CAPTURE_STATE==4 ，对比完成，成功，进入下一阶段
                                                      //UINT_CHARGE_AND_CAPTURE_STATE标志：   UINT_CHARGE_AND_CAPTURE_STATE==5 ，对比完成，失败。
                                                      //UINT_CHARGE_AND_CAPTURE_STATE标志：   UINT_CHARGE_AND_CAPTURE_STATE==2 ，抓拍紫图成功。

        UINT_CAPTURED_CODE_STATE = 0x00000006,   //UINT_WAIT_CAPTURE_CODE_STATE: 发送白图截图完成成功 
                                                 //UINT_WAIT_CAPTURE_CODE_STATE标志：扫到二维码 UINT_WAIT_CAPTURE_CODE_STATE标志完成

        UINT_START_CONNECT_STATE = 0x00000007,   //UINT_START_CONNECT_STATE:激活蓝牙连接
                                                 //UINT_START_CONNECT_STATE标志：扫完二维码后，手表会进行开屏，蓝牙开启，进入长亮模式，设置UINT_WAKEUP_CONNECT_STATE_END标志
        UINT_WAKEUP_CONNECT_STATE = 0x00000008,   //UINT_WAKEUP_CONNECT_STATE:正在连接蓝牙
                                                  //UINT_WAKEUP_CONNECT_STATE_END标志：（蓝牙连接）收到连接上正确的蓝牙MAC信息
        UINT_WAKEUP_CONNECT_STATE_END = 0x00000009,   //UINT_WAKEUP_CONNECT_STATE_END: 蓝牙连接完成
                                                      //UINT_WAKEUP_CONNECT_STATE_END标志：连接上蓝牙信息后进入UINT_TESTING_STATE_PREPARE，设置UINT_TESTING_STATE_PREPARE标志

        UINT_TESTING_STATE_PREPARE = 0x0000000A,   //UINT_TESTING_STATE_PREPARE: 发送UINT_TESTING_STATE_PREPARE前的准备阶段
                                                   //UINT_TESTING_STATE_PREPARE标志：发送机编192给手表进行流程下发。  case  UINT_TESTING_STATE_PREPARE 得到 TestChartId == 0：发送的UINT_TESTING_STATE_PREPAR消息,并设置UINT_TESTING_STATE_PREPAR标志。等待WM_UpDateUI消息回调从而进入UINT_TESTING_STATE中处理流程下发

        UINT_TESTING_STATE = 0x0000000B,   //UINT_TESTING_STATE: 自动化测试阶段
                                           //UINT_TESTING_STATE标志：自动化命令下发阶段，完成后进入UINT_END_STATE
        UINT_END_STATE = 0x0000000C,   //UINT_END_STATE: 测试完成阶段。
                                       //UINT_END_STATE标志：测试完成出现结果窗口阶段，点击【完成】后，进入UINT_END_STATE_END
        UINT_END_STATE_END = 0x0000000D,   //UINT_END_STATE: 测试完成阶段。
                                           //UINT_END_STATE标志：点击【完成】测试结果框结束，启动计时器2，计时器2计时6S结束，进入UINT_WAIT_TEST_STATE

    }
}
