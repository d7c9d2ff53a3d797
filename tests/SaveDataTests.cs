using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Serializer;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SaveDataTests
{
    sealed class Uid { public readonly ulong Value; public Uid(ulong value) { Value = value; } }

    // Writes Apple's binary property list ("bplist00"): 1-byte object references, 2-byte offsets.
    static byte[] BinaryPlist(object root)
    {
        var bodies = new List<byte[]>();
        Func<object, int> add = null;
        add = o =>
        {
            int index = bodies.Count;
            bodies.Add(null);
            var body = new List<byte>();
            Action<int, int> marker = (type, count) =>
            {
                if (count < 15) { body.Add((byte)(type << 4 | count)); return; }
                body.Add((byte)(type << 4 | 0xF));
                body.Add(0x10);
                body.Add((byte)count);
            };
            if (o is string s) { marker(0x5, s.Length); body.AddRange(Encoding.ASCII.GetBytes(s)); }
            else if (o is long l) { body.Add(0x13); body.AddRange(BitConverter.GetBytes(l).Reverse()); }
            else if (o is double d) { body.Add(0x23); body.AddRange(BitConverter.GetBytes(d).Reverse()); }
            else if (o is bool b) body.Add(b ? (byte)0x09 : (byte)0x08);
            else if (o is Uid u) { body.Add(0x80); body.Add((byte)u.Value); }
            else if (o is object[] a)
            {
                var refs = a.Select(add).ToList();
                marker(0xA, a.Length);
                body.AddRange(refs.Select(r => (byte)r));
            }
            else
            {
                var dict = (Dictionary<string, object>)o;
                var keys = dict.Keys.Select(k => add(k)).ToList();
                var values = dict.Values.Select(add).ToList();
                marker(0xD, dict.Count);
                body.AddRange(keys.Concat(values).Select(r => (byte)r));
            }
            bodies[index] = body.ToArray();
            return index;
        };
        add(root);

        var file = new MemoryStream();
        file.Write(Encoding.ASCII.GetBytes("bplist00"), 0, 8);
        var offsets = new List<long>();
        foreach (byte[] body in bodies) { offsets.Add(file.Position); file.Write(body, 0, body.Length); }
        long offsetTable = file.Position;
        foreach (long offset in offsets) { file.WriteByte((byte)(offset >> 8)); file.WriteByte((byte)offset); }
        var trailer = new List<byte> { 0, 0, 0, 0, 0, 0, 2, 1 };
        foreach (long n in new long[] { bodies.Count, 0, offsetTable }) trailer.AddRange(BitConverter.GetBytes(n).Reverse());
        file.Write(trailer.ToArray(), 0, trailer.Count);
        return file.ToArray();
    }

    [Fact]
    public void ALegacySaveArchiveIsReadIntoPlayerData()
    {
        // A keyed archive as the old game wrote it: the root dictionary holds "pd", an array whose
        // first item is the PlayerDataObject.
        byte[] archive = BinaryPlist(new Dictionary<string, object>
        {
            { "$archiver", "NSKeyedArchiver" },
            { "$version", 100000L },
            { "$top", new Dictionary<string, object> { { "root", new Uid(1) } } },
            { "$objects", new object[]
                {
                    "$null",
                    new Dictionary<string, object> { { "NS.keys", new object[] { new Uid(2) } }, { "NS.objects", new object[] { new Uid(3) } }, { "$class", new Uid(4) } },
                    "pd",
                    new Dictionary<string, object> { { "NS.objects", new object[] { new Uid(5) } }, { "$class", new Uid(6) } },
                    new Dictionary<string, object> { { "$classname", "NSDictionary" }, { "$classes", new object[] { "NSDictionary", "NSObject" } } },
                    new Dictionary<string, object> { { "coins", 250L }, { "tickets", 3.0 }, { "firstTimeInStore", false }, { "CarouselTarget", new Uid(8) }, { "$class", new Uid(7) } },
                    new Dictionary<string, object> { { "$classname", "NSArray" }, { "$classes", new object[] { "NSArray", "NSObject" } } },
                    new Dictionary<string, object> { { "$classname", "PlayerDataObject" }, { "$classes", new object[] { "PlayerDataObject", "NSObject" } } },
                    "Rocket",
                }
            },
        });

        PlayerDataObject playerData = new PlayerDataDeserializer().DeserializeBytes(archive);

        Assert.Equal(250, playerData.coins);
        Assert.Equal(3, playerData.tickets);
        Assert.False(playerData.firstTimeInStore);
        Assert.Equal("Rocket", playerData.CarouselTarget);
    }

    [Fact]
    public void ANewPlayersBobbleheadSaysItsFirstMessageFirstAndStaysSilentWhenNoneCanBeShown()
    {
        foreach (bool crossPromotionsOnly in new[] { false, true })
        {
            World.NewRun();
            // The first scene's bobblehead manager with its messages.
            var managerObject = new GameObject("NewBobbleheadManager");
            managerObject.SetActive(false);
            var messages = new List<BobbleheadMessage>();
            foreach (string title in new[] { "Welcome!", "Upgrade your car!" })
            {
                var message = ScriptableObject.CreateInstance<BobbleheadMessage>();
                World.Set(message, "id", messages.Count);
                World.Set(message, "title", title);
                // A cross-promotion shows only when its app is installed, which none is.
                if (crossPromotionsOnly) World.Set(message, "parameterType", BobbleheadParameterType.DACrosspromo);
                messages.Add(message);
            }
            World.Set(managerObject.AddComponent<NewBobbleheadManager>(), "Messages", messages);
            managerObject.SetActive(true);
            Program.OpenFirstScene();
            World.Frames(30);

            // The main menu's bobblehead with its speech bubble.
            var bubble = new GameObject("Bubble", typeof(Text));
            bubble.SetActive(false);
            var bobblehead = new GameObject("Bobblehead");
            bobblehead.SetActive(false);
            World.Set(bobblehead.AddComponent<NewBobbleheadUIScript>(), "_messageUIs", new List<BobbleheadMessageUI> { new BobbleheadMessageUI { MessageObject = bubble } });
            Assert.True(System.Threading.Tasks.Task.Run(() => bobblehead.SetActive(true)).Wait(5000));

            Assert.Equal(!crossPromotionsOnly, bubble.activeSelf);
            if (!crossPromotionsOnly) Assert.Equal("Welcome!", bubble.GetComponent<Text>().text);
        }
    }
}
