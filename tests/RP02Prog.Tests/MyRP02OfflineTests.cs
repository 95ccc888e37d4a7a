/*
 * Checks MyRP02 created without a port: it starts OFFLINE, and writes and deletes change its PITs
 * array directly, return 0 and report PIT_writed then PIT_deleted through the callback.
 */
using System.Collections.Generic;
using ctecka;
using Xunit;

namespace RP02Prog.Tests
{
    public class MyRP02OfflineTests
    {
        [Fact]
        public void OfflinePITListIsWrittenAndDeleted()
        {
            var states = new List<MyStateRP02Change>();
            var rp02 = new MyRP02(s => states.Add(s));
            Assert.True(rp02.OFFLINE);

            var pit = new MyPIT_info(3, MyGLOBAL.HexToByte("01 08 21 A4 F2"), 0x05, null);
            var moved = new MyPIT_info(7, MyGLOBAL.HexToByte("01 08 21 A4 F3"), 0x01, null);
            Assert.Equal(0, rp02.Send_W_PIT_write(new List<MyPIT_info> { pit, moved }, false));
            // The same MyPIT_info objects are stored, not copies.
            Assert.Same(pit, rp02.PITs[3]);
            Assert.Same(moved, rp02.PITs[7]);
            Assert.Equal(7, rp02.PIT_last_writed_position);

            Assert.Equal(0, rp02.Send_W_PIT_delete(new List<int> { 3 }));
            Assert.True(rp02.PITs[3].IsDeleted);
            Assert.False(rp02.PITs[7].IsDeleted);
            Assert.Equal(new List<MyStateRP02Change> { MyStateRP02Change.PIT_writed, MyStateRP02Change.PIT_deleted }, states);
        }
    }
}
