/*
 * Fixed-capacity ring of objects. Enqueue writes at head and advances it modulo capacity,
 * overwriting the oldest item once the buffer is full, while count stops at capacity. GetFromHead
 * returns up to maxCnt of the newest items, ordered oldest to newest.
 */
using System;
using System.Linq;

class CircularBuffer
{
    object[] innerBuffer;
    uint count;
    uint head;
    uint capacity;

    public CircularBuffer(uint _capacity)
    {
        capacity = _capacity;
        innerBuffer = new object[capacity];
        count = 0;
        head = 0;
    }

    public void Enqueue(object obj)
    {
        innerBuffer[head] = obj;
        head++;
        head %= capacity;
        if (count < capacity)
        {
            count++;
        }
    }

    public void Enqueue(object[] objarray)
    {
	    foreach (var o in objarray)
	    {
		    Enqueue(o);
	    }
    }

    public object[] GetFromHead(uint maxCnt)
    {
        object[] res;
        uint realCnt = Math.Min(maxCnt, count);
        res = new object[realCnt];
        // Walks backward from the newest slot. With capacity 4, head 1 and count 4, i starts at 4:
        // slot 0 goes last in res, then i becomes 3 and 6, giving slots 3 and 2 before it.
        uint i = head + capacity - 1;
        for (int j = 0; j < realCnt; j++)
        {
            i %= capacity;
            res[realCnt - j - 1] = innerBuffer[i];
            i += capacity - 1;
        }
        return res;
    }
}
