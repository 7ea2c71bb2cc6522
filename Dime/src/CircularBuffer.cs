/*
 * Fixed-size ring of objects. Enqueue writes at head and wraps around, overwriting the oldest
 * entry once count reaches capacity. GetFromHead copies out up to maxCnt of the newest entries,
 * oldest first.
 */
using System;

namespace Dime
{
    class CircularBuffer
    {
        public CircularBuffer(uint _capacity)
        {
            capacity = _capacity;
            innerBuffer = new object[capacity];
            count = 0;
            head = 0;
        }

        public void Enqueue(object obj)
        {
            innerBuffer[head++] = obj;
            head %= capacity;
            if (count < capacity)
                ++count;
        }

        public void Enqueue(object[] objarray)
        {
            foreach (object obj in objarray)
                Enqueue(obj);
        }

        public object[] GetFromHead(uint maxCnt)
        {
            object[] retVal;
            uint num = Math.Min(maxCnt, count);

            retVal = new object[num];

            uint i = head;

            for (int j = 0; j < num; j++)
            {
                // Walks backwards from the slot before head, filling retVal from its end. Example:
                // with capacity 4, enqueuing a through e leaves [e,b,c,d] with head 1;
                // GetFromHead(2) reads slot 0 and then slot 3, giving [d,e].
                i = (i + capacity - 1) % capacity;
                retVal[num - j - 1] = innerBuffer[i];
            }
            return retVal;
        }

        private object[] innerBuffer;
        private uint count;
        private uint head;
        private uint capacity;
    }
}
