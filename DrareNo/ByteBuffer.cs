/*
 * A thread-safe first-in, first-out queue of byte arrays, where Pop blocks until data arrives or a
 * timeout passes. All access locks the list, and Push and Clear pulse it so a waiting Pop wakes.
 */
using System.Collections.Generic;

namespace DrareNo
{
    public class ByteBuffer
    {
        List<byte[]> _byteBuffers_;

        long _byteCount_;

        public ByteBuffer()
        {
            _byteBuffers_ = new List<byte[]>();
            _byteCount_ = 0;
        }

        public void Clear()
        {
            lock (_byteBuffers_)
            {
                _byteBuffers_.Clear();
                _byteCount_ = 0;
                System.Threading.Monitor.Pulse(_byteBuffers_);
            }
        }

        public void Push(byte[] b)
        {
            lock (_byteBuffers_)
            {
                _byteBuffers_.Add(b);
                _byteCount_ += b.Length;
                System.Threading.Monitor.Pulse(_byteBuffers_);
            }
        }

        /// <summary>
        /// Puts the array at the head, so the next Pop returns it before anything pushed earlier.
        /// </summary>
        public void Stack(byte[] b)
        {
            lock (_byteBuffers_)
            {
                _byteBuffers_.Insert(0, b);
            }
        }

        int timeout_ms = 1000;

        public byte[] Pop()
        {
            lock (_byteBuffers_)
            {
                while (_byteBuffers_.Count == 0)
                {
                    // Wait returns false when the timeout passes. If a wake leaves the list still
                    // empty, as after Clear, a full new timeout starts.
                    bool ret = System.Threading.Monitor.Wait(_byteBuffers_, timeout_ms);
                    if (!ret) return null;
                }

                byte[] bytes = _byteBuffers_[0];
                _byteCount_ -= bytes.Length;
                _byteBuffers_.Remove(bytes);
                return bytes;
            }
        }

        /// <summary>
        /// The value is in milliseconds per wait; 0 makes Pop return null at once on an empty
        /// queue.
        /// </summary>
        public int PopTimeout { get { return timeout_ms; } set { timeout_ms = value; } }
    }
}
