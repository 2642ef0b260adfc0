/*
 * Checks how the parameter managers and settings classes keep JSON files in the config directory.
 * Missing files are recreated with defaults. Edits saved by one instance are read back by a new
 * one. Malformed files either raise a read error or fall back to defaults. Clones are fully
 * independent of their source. The tests share real files on disk, so parallel test runs are
 * turned off for the whole assembly, and most tests delete their files before or after running.
 */
using System.IO;
using Newtonsoft.Json;
using WatchTestSystem.Utils.param;
using WatchTestSystem.Utils.param.JSON;
using WatchTestSystem.Utils.utils;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace WatchTestSystem.Tests
{
    public class SettingsFileTests
    {
        /// <summary>
        /// Deletes each named file under UtilsTools.ConfigDir. File.Delete does not throw when a
        /// file is already absent, so this can be called on a clean directory.
        /// </summary>
        private static void Remove(params string[] names)
        {
            foreach (string name in names)
            {
                File.Delete(Path.Combine(UtilsTools.ConfigDir, name));
            }
        }

        [Fact]
        public void SlotParameters_MissingFile_GetsDefaultsWritten_AndSavedEditsAreReadBack()
        {
            // Removing both files makes readParam take its default-writing path, which the next
            // asserts confirm by finding both files on disk.
            Remove("SerialParam.json", "CurrentCheckParam.json");
            var first = new MutiCheckParamManager2();
            Assert.True(first.readParam());
            Assert.NotNull(UtilsTools.ReadLoaclFile("CurrentCheckParam.json"));
            Assert.NotNull(UtilsTools.ReadLoaclFile("SerialParam.json"));
            Assert.Equal(3.3, first.getTestUintParam(14).TimeVolt);

            first.getTestUintParam(3).maxValue = 7.5;
            Assert.True(first.writeParam());

            // A fresh instance has to load from disk, so reading 7.5 proves writeParam saved the
            // edit. Slot 4 still reads its default of 0.02, so only the edited slot changed.
            var second = new MutiCheckParamManager2();
            second.readParam();
            Assert.Equal(7.5, second.getTestUintParam(3).maxValue);
            Assert.Equal(0.02, second.getTestUintParam(4).maxValue);
        }

        [Fact]
        public void SlotParameters_UnreadableFile_RaisesReadError()
        {
            // Malformed JSON must raise BaseException with READ_PARAM_ERROR rather than silently
            // loading defaults.
            UtilsTools.WriteLoaclFile("CurrentCheckParam.json", "{not json");
            var ex = Assert.Throws<BaseException>(() => new MutiCheckParamManager2().readParam());
            Assert.Equal(ERROR_CODE.READ_PARAM_ERROR, ex.Code);
            Remove("CurrentCheckParam.json");
        }

        [Fact]
        public void PortSettings_ReadFromFile_HaveTheirStopBitsAndParityDerived()
        {
            // The file stores stopBit as 2 and parity as the text "Even". getStopBit and getParity
            // turn these into StopBits.Two and Parity.Even.
            UtilsTools.WriteLoaclFile("SerialParam.json", "{\"mode\":\"MANUAL\",\"cdc_list\":[{\"id\":0,\"name\":\"COM5\",\"baudrate\":9600,\"DataBits\":8,\"stopBit\":2,\"parity\":\"Even\"}]}");
            var manager = new MutiCheckParamManager2();
            manager.readParam();
            Assert.Equal("MANUAL", manager.SettingConfig.mode);
            Assert.Equal(System.IO.Ports.StopBits.Two, manager.SettingConfig.cdc_list[0].getStopBit());
            Assert.Equal(System.IO.Ports.Parity.Even, manager.SettingConfig.cdc_list[0].getParity());
            Remove("SerialParam.json");
        }

        [Fact]
        public void ParamManager_ReadParam_WritesItsThreeFiles_AndRefusesBadSerialFile()
        {
            Remove("TestParam.json", "blueConfig.json", "SerialParam.json");
            var manager = new ParamManager();
            Assert.True(manager.readParam());
            Assert.NotNull(UtilsTools.ReadLoaclFile("TestParam.json"));
            Assert.NotNull(UtilsTools.ReadLoaclFile("blueConfig.json"));
            Assert.NotNull(UtilsTools.ReadLoaclFile("SerialParam.json"));

            // "null" is valid JSON but deserializes to no object, and readParam rejects that with
            // READ_PARAM_ERROR.
            UtilsTools.WriteLoaclFile("SerialParam.json", "null");
            var ex = Assert.Throws<BaseException>(() => manager.readParam());
            Assert.Equal(ERROR_CODE.READ_PARAM_ERROR, ex.Code);
            Remove("SerialParam.json");
        }

        [Fact]
        public void StationSettings_ChangedValue_IsSavedAndReadByTheNextInstance()
        {
            Remove("ParamExe.json");
            Assert.Equal(0, new ParamExe().DeviceIDLenInt);
            // This instance is thrown away at once, so the next instance reading 8 and the URL
            // shows that setting these properties saves ParamExe.json.
            new ParamExe { DeviceIDLenInt = 8, ServerPostUrl = "http://127.0.0.1/post" };
            var again = new ParamExe();
            Assert.Equal(8, again.DeviceIDLenInt);
            Assert.Equal("http://127.0.0.1/post", again.ServerPostUrl);

            UtilsTools.WriteLoaclFile("ParamExe.json", "{broken");
            // Unlike the slot manager, a broken ParamExe.json gives defaults instead of an
            // exception.
            Assert.Equal(0, new ParamExe().DeviceIDLenInt);
            Remove("ParamExe.json");
        }

        [Fact]
        public void Clones_OfSettingsWithPorts_AndOfTestItems_ShareNothingWithTheSource()
        {
            var setting = new SettingParam { mode = "AUTO" };
            setting.cdc_list.Add(new serialParam_list_item { name = "COM3", parity = "None" });
            // Changing the copy's list item and its dbConfig must leave the source unchanged. This
            // shows both the list and the nested config are deep-copied.
            var copy = (SettingParam)setting.Clone();
            copy.cdc_list[0].name = "COM9";
            copy.dbConfig.dbUrl = "x";
            Assert.Equal("COM3", setting.cdc_list[0].name);
            Assert.Null(setting.dbConfig.dbUrl);

            var items = JsonConvert.DeserializeObject<TestItemList>("{\"itemList\":[{\"name\":\"a\",\"valueType\":\"Uint\",\"compareType\":\"MAX\",\"InterfaceType\":\"BLUE\",\"itemName\":\"a\",\"valueCount\":1}]}");
            // Each item is initialised before cloning, so the clone copies a fully set-up item.
            items.itemList[0].initTestItem();
            var itemsCopy = (TestItemList)items.Clone();
            itemsCopy.itemList[0].name = "b";
            Assert.Equal("a", items.itemList[0].name);
        }
    }
}
