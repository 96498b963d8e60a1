// The user's side of the stand-in phone: lines typed on the input. A line answers the oldest question
// that waits (an alert, an action sheet, a file pick); with none waiting it is a touch on the screen.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

namespace TechPortal.Host
{
    public class Input
    {
        readonly object gate = new object();
        readonly Queue<TaskCompletionSource<string>> waiting = new Queue<TaskCompletionSource<string>>();
        readonly Looper looper;
        readonly Action<string> onTouch;
        bool closed;

        public Input(Looper looper, Action<string> onTouch)
        {
            this.looper = looper;
            this.onTouch = onTouch;
        }

        /// <summary>
        /// The questions that wait for a line.
        /// </summary>
        public int Waiting
        {
            get { lock (gate) return waiting.Count; }
        }

        /// <summary>
        /// The next line typed, or null once the input is closed.
        /// </summary>
        public Task<string> NextAnswerAsync()
        {
            lock (gate)
            {
                if (closed)
                    return Task.FromResult<string>(null);

                var answer = new TaskCompletionSource<string>();
                waiting.Enqueue(answer);
                return answer.Task;
            }
        }

        /// <summary>
        /// Reads the lines until the input closes. Each line is taken on the main thread, where the
        /// answer goes on at once (a dialog that it brings up asks before the next line is taken).
        /// Once the input is closed every question still waiting gets null.
        /// </summary>
        public void Run(TextReader reader)
        {
            string line;
            while ((line = reader.ReadLine()) != null)
            {
                var typed = line;
                looper.Post(() => Take(typed));
            }

            looper.Send(_ =>
            {
                lock (gate)
                {
                    closed = true;
                    while (waiting.Count > 0)
                        waiting.Dequeue().SetResult(null);
                }
            }, null);
        }

        void Take(string line)
        {
            TaskCompletionSource<string> answer = null;
            lock (gate)
            {
                if (waiting.Count > 0)
                    answer = waiting.Dequeue();
            }

            if (answer != null)
                answer.SetResult(line);
            else
                onTouch(line);
        }
    }

    /// <summary>
    /// Console.In for the rest of the program (the device's own pickers read it): each line read is
    /// the next answer.
    /// </summary>
    public class AnswerReader : TextReader
    {
        readonly Input input;

        public AnswerReader(Input input)
        {
            this.input = input;
        }

        public override string ReadLine() => input.NextAnswerAsync().GetAwaiter().GetResult();
    }
}
