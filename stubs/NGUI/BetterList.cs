// Stand-in for NGUI 2.x: NGUI's list with a public buffer and size.
using System;
using System.Collections;
using System.Collections.Generic;

public class BetterList<T> : IEnumerable<T>
{
	public T[] buffer;
	public int size = 0;

	public T this[int i]
	{
		get { return buffer[i]; }
		set { buffer[i] = value; }
	}

	public void Add (T item)
	{
		if (buffer == null) buffer = new T[32];
		else if (size == buffer.Length) Array.Resize(ref buffer, size << 1);
		buffer[size++] = item;
	}

	public void RemoveAt (int index)
	{
		if (buffer != null && index > -1 && index < size)
		{
			--size;
			Array.Copy(buffer, index + 1, buffer, index, size - index);
			buffer[size] = default(T);
		}
	}

	public void Sort (Comparison<T> comparer)
	{
		// Equal items may change order here, since Array.Sort is unstable; NGUI's own sort keeps
		// their order.
		if (size > 1) Array.Sort(buffer, 0, size, Comparer<T>.Create(comparer));
	}

	public T[] ToArray ()
	{
		T[] list = new T[size];
		if (size > 0) Array.Copy(buffer, list, size);
		return list;
	}

	public IEnumerator<T> GetEnumerator ()
	{
		for (int i = 0; i < size; ++i) yield return buffer[i];
	}

	IEnumerator IEnumerable.GetEnumerator ()
	{
		return GetEnumerator();
	}
}
