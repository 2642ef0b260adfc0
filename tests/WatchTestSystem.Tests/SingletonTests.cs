using System;
using WatchTestSystem.Utils.utils;
using Xunit;

namespace WatchTestSystem.Tests
{
    public class SingletonTests
    {
        public class FailsOnce
        {
            public static int made;
            public FailsOnce()
            {
                if (++made == 1)
                {
                    throw new InvalidOperationException("first");
                }
            }
        }

        public class AsksForItself
        {
            public AsksForItself()
            {
                SingletonBase<AsksForItself>.GetInstance();
            }
        }

        [Fact]
        public void FailedConstructor_LeavesNoInstance_AndTheNextCallBuildsOne()
        {
            var ex = Assert.Throws<InvalidOperationException>(() => SingletonBase<FailsOnce>.GetInstance());
            Assert.Equal("first", ex.Message);
            FailsOnce instance = SingletonBase<FailsOnce>.GetInstance();
            Assert.Same(instance, SingletonBase<FailsOnce>.GetInstance());
            Assert.Equal(2, FailsOnce.made);
        }

        [Fact]
        public void ConstructorAskingForItsOwnInstance_FailsInsteadOfMakingTwo()
        {
            Assert.Throws<InvalidOperationException>(() => SingletonBase<AsksForItself>.GetInstance());
        }
    }
}
