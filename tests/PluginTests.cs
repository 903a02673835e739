using System;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>The game's own classes that rest on third-party plug-ins and libraries.</summary>
public class PluginTests : PlayerTest
{
	[Fact]
	public void Lz4HelperPacksSmallerAndBackAndRefusesACutFile()
	{
		var table = new System.Collections.Generic.Dictionary<string, int[]>();
		// all-zero arrays, which pack well
		for (int i = 0; i < 50; i++) table["hero_" + i] = new int[40];

		byte[] packed = LZ4Helper.Compress(table);
		var back = LZ4Helper.Decompress<System.Collections.Generic.Dictionary<string, int[]>>(packed);

		// 50·40·4 / 4 = 2000: under a quarter of the 8000 raw bytes of the ints
		Assert.True(packed.Length < 50 * 40 * 4 / 4);
		Assert.Equal(table.Keys, back.Keys);
		Assert.Equal(new int[40], back["hero_49"]);

		// Bytes that do not compress are stored as they are and still come back.
		byte[] noise = new byte[4096];
		// seed 7: the same noise on each run
		new System.Random(7).NextBytes(noise);
		Assert.Equal(noise, LZ4Helper.Decompress<byte[]>(LZ4Helper.Compress(noise)));

		// A cut file is refused rather than read past its end.
		Assert.Throws<ArgumentException>(() => LZ4Helper.Decompress<byte[]>(packed[..(packed.Length / 2)]));
	}

	[Fact]
	public void StringCompressorRoundTripsThroughGzipAndBase64()
	{
		Type compressor = typeof(LZ4Helper).Assembly.GetType("CompressString.StringCompressor");
		Func<string, string> compress = s => (string)compressor.GetMethod("CompressString").Invoke(null, new object[] { s });
		Func<string, string> decompress = s => (string)compressor.GetMethod("DecompressString").Invoke(null, new object[] { s });
		string text = "{\"user\":\"캡틴\",\"stage\":" + new string('7', 500) + "}";

		string packed = compress(text);

		// the 500 repeated digits let the packed text come under a quarter of the length
		Assert.True(packed.Length < text.Length / 4);
		Assert.Equal(text, decompress(packed));
		Assert.Null(compress(null));
		// Invoke wraps the method's exception in a TargetInvocationException; the inner one is the
		// FormatException of the bad base64
		Assert.IsType<FormatException>(Assert.Throws<TargetInvocationException>(() => decompress("not base64!")).InnerException);
	}

	[Fact]
	public void NextWaveBannerShowsTheWaveThenSlidesAndFadesOut()
	{
		BattleNextWave banner = new GameObject("BattleNextWave").AddComponent<BattleNextWave>();

		banner.Play(2, 5);
		// after 2 frames the text is set and the label is still fading in
		Engine.Step(2);
		Assert.Equal("w 2/5", banner.label.text);
		Assert.True(banner.label.color.a < 0.5f);

		// 200 frames let the slide and the fade end: alpha 0, y at 100
		Engine.Step(200);
		Assert.Equal(0f, banner.label.color.a);
		Assert.Equal(100f, banner.label.transform.localPosition.y);
	}
}
