// Stand-in for the robot controller behind the communication process: the state it keeps and the
// handlers answering each request. Other files add handlers through the partial hooks below.
using System;
using System.Collections.Generic;
using System.Linq;

namespace ControllerStandIn
{
    public partial class ControllerState
    {
        /// <summary>Protocol "1" text commands; key = leading command words, args = the remaining words.</summary>
        public Dictionary<string, Func<string[], string>> TextHandlers { get; } = new Dictionary<string, Func<string[], string>>();

        /// <summary>Protocol "0"/"2" frames (protocol id, payload) → reply payload.</summary>
        public Func<char, string, string> FrameHandler { get; set; }

        /// <summary>Every request received (protocol id + payload), in order.</summary>
        public List<string> Received { get; } = new List<string>();

        /// <summary>Milliseconds to wait before each reply (0 = answer at once).</summary>
        public int ReplyDelayMs { get; set; }

        public readonly object Sync = new object();

        public ControllerState()
        {
            RegisterTextCommands();
            RegisterIFRegFrames();
            RegisterRselCommands();
            RegisterIoOutputCommands();
        }

        partial void RegisterTextCommands();
        partial void RegisterIFRegFrames();
        partial void RegisterRselCommands();
        partial void RegisterIoOutputCommands();

        /// <summary>Answers one request "&lt;id&gt;&lt;payload&gt;"; the reply starts with the same id ("0" for "2").</summary>
        public string Handle(string request)
        {
            if (string.IsNullOrEmpty(request)) return "";
            char id = request[0];
            string payload = request.Substring(1);
            string reply;
            lock (Sync)
            {
                Received.Add(request);
                if (id == '1') reply = HandleText(payload.TrimEnd('\r', '\n', '\0'));
                else reply = FrameHandler != null ? FrameHandler(id, payload) : "ERROR-0001 no frame handler";
            }
            return (id == '2' ? '0' : id) + reply; // the client (007) expects run-control ("2") replies to start with "0"
        }

        /// <summary>Looks up the longest matching command key and calls its handler.</summary>
        public string HandleText(string command)
        {
            string[] words = SplitWords(command);
            for (int n = words.Length; n > 0; n--)
            {
                string key = string.Join(" ", words.Take(n));
                if (TextHandlers.TryGetValue(key, out var handler))
                    return handler(words.Skip(n).ToArray());
            }
            return "ERROR-0002 unknown command";
        }

        /// <summary>Splits on spaces, keeping "quoted text" (with its quotes) as one word.</summary>
        public static string[] SplitWords(string s)
        {
            var words = new List<string>();
            int i = 0;
            while (i < s.Length)
            {
                if (s[i] == ' ') { i++; continue; }
                int start = i;
                if (s[i] == '"')
                {
                    // quoted text; "" inside stands for one quote
                    for (i++; i < s.Length; i++)
                    {
                        if (s[i] != '"') continue;
                        if (i + 1 < s.Length && s[i + 1] == '"') { i++; continue; }
                        i++;
                        break;
                    }
                }
                else while (i < s.Length && s[i] != ' ') i++;
                words.Add(s.Substring(start, i - start));
            }
            return words.ToArray();
        }

        /// <summary>"a""b" → a"b (a word without quotes is returned as it is).</summary>
        public static string Unquote(string word)
        {
            if (word.Length < 2 || word[0] != '"' || word[word.Length - 1] != '"') return word;
            return word.Substring(1, word.Length - 2).Replace("\"\"", "\"");
        }
    }
}
