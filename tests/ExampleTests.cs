/*
 * Runs Program.Main with console output captured in a StringWriter, restoring the console in
 * finally even if Main throws. It then checks the log for movement, a pickup, stamina use and
 * damage.
 */
using System;
using System.IO;
using Xunit;

public class ExampleTests : Scene
{
    [Fact]
    public void ExamplePrintsWhatTheGameDid()
    {
        var output = new StringWriter();
        var console = Console.Out;
        Console.SetOut(output);
        try { Program.Main(); }
        finally { Console.SetOut(console); }
        var text = output.ToString();
        Assert.Contains("-> (0.00, 0.00, 2.00)", text);
        Assert.Contains("the inventory holds Fish x1", text);
        Assert.Contains("stamina 100 -> 86", text);
        Assert.Contains("its health 10 -> 7", text);
    }
}
