/*
 * Snapshots a PLConfig2's calibration values as floats and packs them into two 64-byte frames sent
 * with the float-parameter commands from cmdDef. The constructor copies the values once, so later
 * changes to that PLConfig2, for example through DevParam's setters, are not seen until a new
 * calibration is built. The first frame carries voltage, offset, max and channels 1 to 3. The
 * second carries the voltage pair, channels 4 and 5, and the ch2, ch4 and ch5 limits.
 */
using WatchTestSystem.Utils.param.JSON;
using WatchTestSystem.Utils.Interface.checkType.myCDCSerialInt;
using System;

namespace WatchTestSystem.Utils.param.mutiCheck
{
    //windows和下位机通信结构体
    public class calibration
    {
        public float voltage;                   //额定电压
        public float offset;                    //电压补偿
        /// <summary>
        /// Sent as the third float of the first frame, right after voltage and offset.
        /// </summary>
        public float max;

        public float om1;                      
        public float o1;                       //稳态偏置电流
        public float p1;                       //稳态补偿系数

        public float g1;
        public float om2;                      
        public float o2;                        //静态电流偏置电流
        public float p2;                        //静态电流偏置系数

        public float g2;
        public float om3;                      
        public float o3;                        //关闭偏置电流
        public float p3;                     //关闭补偿系数

        public float g3;

        public float o4;
        public float p4;

        public float o5;
        public float p5;

        public float ov;
        public float pv;


        public float ch2_min;   //ch2(AD_VBAT)用电源计算单片机功耗时的最小值，负值内存溢出 ，mv
        public float ch2_max;   //ch2(AD_VBAT)用电源计算单片机功耗时的最大值，mv

        public float ch4_min; //RTCLK校准的最小值，mv
        public float ch4_max;  //RTCLK校准的最大值，mv

        public float ch5_min; //单片机内部电压校准的最小值，mv
        public float ch5_max; //单片机内部电压校准的最大值，mv


        /// <summary>
        /// Each value is cast to float so that it fits a four-byte slot in the frames. max is taken
        /// from voltJiaoZhun, the field DevParam exposes as VOLT_RECHECK. A null pL throws
        /// NullReferenceException.
        /// </summary>
        public calibration(PLConfig2 pL)
        {
            this.voltage = (float)pL.voltage;
            this.offset = (float)pL.offset;
            this.max = (float)pL.voltJiaoZhun;

            this.g1 = (float)pL.g1;
            this.om1 = (float)pL.om1;
            this.o1 = (float)pL.o1;
            this.p1 = (float)pL.p1;

            this.g2 = (float)pL.g2;
            this.om2 = (float)pL.om2;
            this.o2 = (float)pL.o2;
            this.p2 = (float)pL.p2;

            this.g3 = (float)pL.g3;
            this.om3 = (float)pL.om3;
            this.o3 = (float)pL.o3;
            this.p3 = (float)pL.p3;

            this.ov = (float)pL.ov;
            this.pv = (float)pL.pv;

            this.o4 = (float)pL.o4;
            this.p4 = (float)pL.p4;

            this.o5 = (float)pL.o5;
            this.p5 = (float)pL.p5;

            this.ch2_min = (float)pL.ch2_min;
            this.ch2_max = (float)pL.ch2_max;

            this.ch4_min = (float)pL.ch4_min;
            this.ch4_max = (float)pL.ch4_max;


            this.ch5_min = (float)pL.ch5_min;
            this.ch5_max = (float)pL.ch5_max;

        }
        /// <summary>
        /// The header sits at bytes 0 to 3; voltage, offset and max go at 4, 8 and 12. Then, for
        /// channels 1 to 3, the order is g, om, o, p, starting at 16, 32 and 48. This order differs
        /// from the field declarations, and the offsets decide the layout. The 15 floats fill bytes
        /// 4 to 63, matching the length byte 60.
        /// </summary>
        public byte[] ConverToBytePart1()
        {
            byte[] buffer = new byte[Protocol.PROTO_SIZE];
            buffer[0] = 0x33;
            buffer[1] = cmdDef.CMD_PROGRAM_SEND_FLOATPARAM;
            buffer[2] = 60;
            buffer[3] = 0;

            BitConverter.GetBytes(voltage).CopyTo(buffer, 4);
            BitConverter.GetBytes(offset).CopyTo(buffer, 8);
            BitConverter.GetBytes(max).CopyTo(buffer, 12);

            BitConverter.GetBytes(g1).CopyTo(buffer, 16);
            BitConverter.GetBytes(om1).CopyTo(buffer, 20);
            BitConverter.GetBytes(o1).CopyTo(buffer, 24);
            BitConverter.GetBytes(p1).CopyTo(buffer, 28);


            BitConverter.GetBytes(g2).CopyTo(buffer, 32);
            BitConverter.GetBytes(om2).CopyTo(buffer, 36);
            BitConverter.GetBytes(o2).CopyTo(buffer, 40);
            BitConverter.GetBytes(p2).CopyTo(buffer, 44);

            BitConverter.GetBytes(g3).CopyTo(buffer, 48);
            BitConverter.GetBytes(om3).CopyTo(buffer, 52);
            BitConverter.GetBytes(o3).CopyTo(buffer, 56);
            BitConverter.GetBytes(p3).CopyTo(buffer, 60);
            return buffer;
        }
        /// <summary>
        /// Writes 12 floats at bytes 4 to 51: ov, pv, o4, p4, o5, p5, then the min/max pairs for
        /// ch2, ch4 and ch5. That is the 48 bytes the length byte states, and bytes 52 to 63 stay
        /// zero.
        /// </summary>
        public byte[] ConverToBytePart2()
        {
            byte[] buffer = new byte[Protocol.PROTO_SIZE];
            buffer[0] = 0x33;
            buffer[1] = cmdDef.CMD_PROGRAM_SEND_FLOATPARAM2;
            buffer[2] = 48;
            buffer[3] = 0;
            BitConverter.GetBytes(ov).CopyTo(buffer, 4);
            BitConverter.GetBytes(pv).CopyTo(buffer, 8);

            BitConverter.GetBytes(o4).CopyTo(buffer, 12);
            BitConverter.GetBytes(p4).CopyTo(buffer, 16);

            BitConverter.GetBytes(o5).CopyTo(buffer, 20);
            BitConverter.GetBytes(p5).CopyTo(buffer, 24);

            BitConverter.GetBytes(ch2_min).CopyTo(buffer, 28);
            BitConverter.GetBytes(ch2_max).CopyTo(buffer, 32);

            BitConverter.GetBytes(ch4_min).CopyTo(buffer, 36);
            BitConverter.GetBytes(ch4_max).CopyTo(buffer, 40);

            BitConverter.GetBytes(ch5_min).CopyTo(buffer, 44);
            BitConverter.GetBytes(ch5_max).CopyTo(buffer, 48);

            return buffer;
        }


        /// <summary>
        /// Produces the same bytes as ConverToBytePart1, with identical command, length and
        /// offsets.
        /// </summary>
        public byte[] ConverToBytePart1_old()
        {
            byte[] buffer = new byte[Protocol.PROTO_SIZE];
            buffer[0] = 0x33;
            buffer[1] = cmdDef.CMD_PROGRAM_SEND_FLOATPARAM;
            buffer[2] = 60;
            buffer[3] = 0;

            BitConverter.GetBytes(voltage).CopyTo(buffer, 4);
            BitConverter.GetBytes(offset).CopyTo(buffer, 8);
            BitConverter.GetBytes(max).CopyTo(buffer, 12);

            BitConverter.GetBytes(g1).CopyTo(buffer, 16);
            BitConverter.GetBytes(om1).CopyTo(buffer, 20);
            BitConverter.GetBytes(o1).CopyTo(buffer, 24);
            BitConverter.GetBytes(p1).CopyTo(buffer, 28);


            BitConverter.GetBytes(g2).CopyTo(buffer, 32);
            BitConverter.GetBytes(om2).CopyTo(buffer, 36);
            BitConverter.GetBytes(o2).CopyTo(buffer, 40);
            BitConverter.GetBytes(p2).CopyTo(buffer, 44);

            BitConverter.GetBytes(g3).CopyTo(buffer, 48);
            BitConverter.GetBytes(om3).CopyTo(buffer, 52);
            BitConverter.GetBytes(o3).CopyTo(buffer, 56);
            BitConverter.GetBytes(p3).CopyTo(buffer, 60);

            return buffer;
        }
        /// <summary>
        /// Shorter second frame: only ov and pv at bytes 4 to 11, with length 8 and everything
        /// after them zero.
        /// </summary>
        public byte[] ConverToBytePart2_old()
        {
            byte[] buffer = new byte[Protocol.PROTO_SIZE];
            buffer[0] = 0x33;
            buffer[1] = cmdDef.CMD_PROGRAM_SEND_FLOATPARAM2;
            buffer[2] = 8;
            buffer[3] = 0;
            BitConverter.GetBytes(ov).CopyTo(buffer, 4);
            BitConverter.GetBytes(pv).CopyTo(buffer, 8);
            return buffer;
        }



    }
}
