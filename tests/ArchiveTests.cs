/*
 * Core.Archive round-trips an int, a bool, a float and a string through its save file, and the
 * plain string never appears in the written file. The test clears memory, loads through FilePath
 * and reads each value back. A missing key returns the default.
 */
using System.IO;
using Xunit;

public class ArchiveTests
{
	[Fact]
	public void ValuesOfEachTypeSurviveSaveAndLoadThroughTheEncryptedFile()
	{
		string path = Path.Combine(Path.GetTempPath(), "archive-test", "save");
		if (Directory.Exists(Path.GetDirectoryName(path)))
		{
			Directory.Delete(Path.GetDirectoryName(path), true);
		}
		Core.Archive.DeleteAll();
		Core.Archive.SetInt("Int", 42);
		Core.Archive.SetBool("Bool", true);
		Core.Archive.SetFloat("Float", 0.25f);
		Core.Archive.SetString("String", "plain words");
		Core.Archive.Save(path);
		Assert.DoesNotContain("plain words", File.ReadAllText(path));

		Core.Archive.DeleteAll();
		Assert.Equal(7, Core.Archive.GetInt("Int", 7));
		Core.Archive.FilePath = path;
		Core.Archive.Load();
		Assert.Equal(42, Core.Archive.GetInt("Int", 0));
		Assert.True(Core.Archive.GetBool("Bool", false));
		Assert.Equal(0.25f, Core.Archive.GetFloat("Float", 0));
		Assert.Equal("plain words", Core.Archive.GetString("String", ""));
		Assert.Equal("default", Core.Archive.GetString("Missing", "default"));

		// Loading a path with no file leaves memory empty, so the getter falls back to its
		// default.
		Core.Archive.Load(path + ".missing");
		Assert.Equal(0, Core.Archive.GetInt("Int", 0));
	}
}
