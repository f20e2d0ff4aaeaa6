/*
 * Tests that each WebLog call posts its arguments as one JSON string, which the test server writes
 * as one line of its log, and that the callback gets the server's result. A frame passes after
 * each call before anything is checked. When the server is stopped, the call prints an error, the
 * callback still runs with an empty string, and no log file is written.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class WebLogTests
{
    [Fact]
    public void Run_and_DeadZone_post_their_properties_as_one_json_string_that_the_server_records()
    {
        using Served s = new Served("{}");
        List<string> answers = new List<string>();
        WebLog.Run("3x1", "user1", "hello", 7, answers.Add);
        Engine.Frame(1 / 60f);
        WebLog.DeadZone("3x1", "user1", 4, 2, 7, answers.Add);
        Engine.Frame(1 / 60f);

        // Every value is sent as a string, the version included, and the keys follow the order of
        // the call's arguments.
        Assert.Equal(new[] {
            "{\"action\":\"Run\",\"app\":\"3x1\",\"id\":\"user1\",\"data\":\"hello\",\"version\":\"7\"}",
            "{\"action\":\"DeadZone\",\"app\":\"3x1\",\"id\":\"user1\",\"level\":\"4\",\"deadCount\":\"2\",\"version\":\"7\"}",
        }, File.ReadAllLines(s.server.LogPath));
        Assert.Equal(new[] { "{\"result\":0}", "{\"result\":0}" }, answers);
    }

    [Fact]
    public void A_network_error_is_logged_and_the_callback_still_runs()
    {
        using Served s = new Served("{}", stopped: true);
        string answer = null;
        WebLog.Run("3x1", "user1", null, 7, r => answer = r);
        Engine.Frame(1 / 60f);

        // The answer starts as null, so an empty string proves that the callback ran after the
        // failure.
        Assert.Equal("", answer);
        Assert.Contains("Error: ", s.console.ToString());
        Assert.False(File.Exists(s.server.LogPath));
    }
}
