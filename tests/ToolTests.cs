// Palette texture, sprite packer records, angle clamping.
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using SimpleSpritePacker;
using static TapBounce.Utilities;
using UnityEngine;
using Xunit;

namespace GameTests;

public class ToolTests : EngineTest
{
    [Fact]
    public void ColorTextureCreatorSavesStripesAsPng()
    {
        // Output goes to a fresh temporary folder, so each run starts empty.
        Application.dataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(Application.dataPath + "/ColorTextures");
        ColorTextureCreator creator = null;
        Scene(() => { creator = Obj("Creator").AddComponent<ColorTextureCreator>(); creator.colorArray = new[] { Color.red, Color.green, new Color(0, 0, 1) }; });
        creator.CreateTexture();
        byte[] png = File.ReadAllBytes(Application.dataPath + "/ColorTextures/palette_Default.png");
        Assert.Equal(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, png[..8]);
        // The width and height are read big-endian from the IHDR data, right after the 8-byte
        // signature and the chunk's length and type.
        Assert.Equal(256, BinaryPrimitives.ReadInt32BigEndian(png.AsSpan(16)));
        Assert.Equal(256, BinaryPrimitives.ReadInt32BigEndian(png.AsSpan(20)));
        var row = new byte[1 + 256 * 4]; // first row of the IDAT after IHDR
        // The IHDR chunk takes 25 bytes after the signature, so the IDAT length is at 33 and its
        // zlib data at 41; the row is one filter byte plus 256 RGBA pixels.
        new ZLibStream(new MemoryStream(png, 41, BinaryPrimitives.ReadInt32BigEndian(png.AsSpan(33))), CompressionMode.Decompress).ReadExactly(row);
        // 85-wide stripes; column 255 clamps to the last colour
        Assert.Equal(new byte[] { 255, 0, 0, 0, 255, 0, 0, 0, 255 }, new[] { 84, 85, 255 }.SelectMany(x => row.Skip(1 + x * 4).Take(3)));
    }

    [Fact]
    public void SpriteInfoTakesTheTargetsNameTheSourcesSizeAndSortsByName()
    {
        var target = new Sprite(new Rect(0, 0, 2, 6)) { name = "c" };
        var both = new SPSpriteInfo { source = new Texture2D(64, 32, TextureFormat.RGBA32, false) { name = "x" }, targetSprite = new Sprite(new Rect(0, 0, 9, 9)) { name = "b" } };
        var source = new SPSpriteInfo { source = new Sprite(new Rect(0, 0, 4, 4)) { name = "a" } };
        var onlyTarget = new SPSpriteInfo { targetSprite = target };
        var empty = new SPSpriteInfo();
        // A texture source sets the size even with a target sprite present.
        Assert.Equal(new Vector2(64, 32), both.sizeForComparison);
        Assert.Equal(new Vector2(4, 4), source.sizeForComparison);
        // Without a source, the target sprite's rect gives the size.
        Assert.Equal(new Vector2(2, 6), onlyTarget.sizeForComparison);
        // A source that is neither texture nor sprite gives zero, even with a target.
        Assert.Equal(Vector2.zero, new SPSpriteInfo { source = new GameObject("g"), targetSprite = target }.sizeForComparison);
        var list = new List<SPSpriteInfo> { onlyTarget, both, empty, source };
        list.Sort();
        // Names come from the target sprite before the source (so "b", not "x"), an empty entry
        // sorts first, and the rest sort alphabetically.
        Assert.Equal(new[] { "", "a", "b", "c" }, list.Select(i => i.name));
    }

    [Fact]
    public void ClampAngleWrapsAndClampsToTheArcFromMinToMax()
    {
        // Results come back in 0 to 360, so -30 inside the arc returns as 330.
        Assert.Equal(330, ClampAngle(-30, -45, 45));
        Assert.Equal(45, ClampAngle(60, -45, 45));
        // 400 wraps to 40, inside the arc.
        Assert.Equal(40, ClampAngle(400, 0, 90));
        // beyond half a turn past min the angle becomes min
        Assert.Equal(315, ClampAngle(300, -45, 45));
        Assert.Equal(0, ClampAngle(200, 0, 90));
        // 170 is under half a turn past min, so it clamps to max instead.
        Assert.Equal(90, ClampAngle(170, 0, 90));
    }
}
