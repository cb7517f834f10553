/*
 * ConvertFactory matches table names exactly and case-sensitively; an unknown name throws
 * ArgumentException with a fixed message.
 */
using System;
using FeeClassCDPatch.Convert;
using FeeKiriToDotNetConvert.Cls;
using FeeKiriToDotNetConvert.Convert;
using Xunit;

namespace FeeKiriToDotNetConvert.Tests
{
    public class ConvertFactoryTests
    {
        [Fact]
        public void OnlySotugyoHasAPatch()
        {
            ConvertFactory factory = new ConvertFactory();

            Assert.IsType<ConvSotugyo>(factory.CreateInstance(new ClsParameter { TableName = "Sotugyo" }));
            ArgumentException ex = Assert.Throws<ArgumentException>(() => factory.CreateInstance(new ClsParameter { TableName = "sotugyo" }));
            Assert.Equal("選択したテーブルが見つかりません", ex.Message);
        }
    }
}
