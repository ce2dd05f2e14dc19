// Stand-in for NGUI's BetterList<T>: a plain growable list with a public size.

public class BetterList<T>
{
	public T[] buffer = new T[8];
	public int size = 0;

	public T this[int i]
	{
		get { return buffer[i]; }
		set { buffer[i] = value; }
	}

	public void Add(T item)
	{
		if (size == buffer.Length)
		{
			System.Array.Resize(ref buffer, size * 2);
		}
		buffer[size++] = item;
	}

	public bool Remove(T item)
	{
		int i = System.Array.IndexOf(buffer, item, 0, size);
		if (i < 0)
		{
			return false;
		}
		--size;
		System.Array.Copy(buffer, i + 1, buffer, i, size - i);
		buffer[size] = default(T);
		return true;
	}

	public void Clear()
	{
		// This also empties the used slots; NGUI's Clear only resets size.
		System.Array.Clear(buffer, 0, size);
		size = 0;
	}
}
