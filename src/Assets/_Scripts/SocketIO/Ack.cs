/*
 * Pairs a packet id with a callback and its local creation time; Invoke hands a reply object to
 * that callback.
 */
using System;
namespace SocketIO
{
    public class Ack
    {
        public int packetId;
        public DateTime time;
        System.Action<object> action;

        public Ack(int packetId, Action<object> action)
        {
            this.packetId = packetId;
            // Local clock time, not UTC, taken when the ack is built.
            this.time = DateTime.Now;
            this.action = action;
        }

        public void Invoke(object ev)
        {
            action.Invoke(ev);
        }

        public override string ToString()
        {
            return string.Format("[Ack: packetId={0}, time={1}, action={2}]", packetId, time, action);
        }
    }
}
