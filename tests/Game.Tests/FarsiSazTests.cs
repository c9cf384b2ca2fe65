using UnityEngine;
using Xunit;

// S20: Persian and Arabic text shaping and Persian digits; expected forms are read off FarsiSaz's own tables.
public class FarsiSazTests
{
    [Fact]
    public void ShapesPersianAndArabicTextAndDigits()
    {
        // Each run gets its own empty data folder, so nothing saved by an earlier run is read
        // back.
        EngineHost.PersistentDataPath = Path.Combine(Path.GetTempPath(), "farsisaz-" + Guid.NewGuid());
        Assert.Equal(" 12 مﺎﻠﺳ ", FarsiSaz.MakeMePersian("سلام ۱۲"));
        Assert.Equal(" 1402 لﺎﺳ ", FarsiSaz.MakeMePersian("سال ۱۴۰۲"));
        Assert.Equal("  ﺎﺒﺣﺮﻣ \n", FarsiSaz.MakeMePersianMatn("مرحبا", 30));
        Assert.Equal("  ﻢﺳر \n  ﺪﻨﺑ \n", FarsiSaz.MakeMePersianMatn("رسم بند", 5));
        Assert.Equal("۲۰۲۶", FarsiSaz.ChangeNOEngToNoFA("2026"));
        // 12345 is shortened to "12K"; only the digits become Persian and the K stays.
        Assert.Equal("۱۲K", FarsiSaz.ChangeNOEngToNoFA(FarsiSaz.AproximateVal(12345)));
        Assert.Equal("999", FarsiSaz.AproximateVal(999));
        // 3,400,000 loses its fraction and becomes "3M", while 999 stays whole.
        Assert.Equal("3M", FarsiSaz.AproximateVal(3400000));
    }
}
