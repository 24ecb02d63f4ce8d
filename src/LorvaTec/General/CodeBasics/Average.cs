/*
 * Averages a sliding window of the most recent values, component by component, for float, Vector2
 * or Vector3. AddElement enqueues each value and drops the oldest ones once the count passes the
 * limit. GetAverage chooses the summing helper by the runtime type of T and throws
 * ArgumentException for any other type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace LorvaTec.General.CodeBasics
{
	public class Average<T> 
	{
		private Queue<T> _elements;

		private int _maxElements;
		
		public Average(int maxElements)
		{
			_maxElements = maxElements;
			_elements = new Queue<T>();
		}


		public void AddElement(T element)
		{
			_elements.Enqueue(element);
			// With maxElements 3, adding a, b, c, d leaves b, c, d; a limit of zero or less
			// empties the queue after every add.
			while (_elements.Count>_maxElements)
			{
				_elements.Dequeue();
			}
		}

		public void Clear()
		{
			_elements.Clear();
			_elements = new Queue<T>();
		}


		public T GetAverage()
		{
			if (typeof(T)==typeof(Vector3))
			{
				return (T) Convert.ChangeType(GetVector3Average(_elements), typeof(T));
			}
			else if (typeof(T)==typeof(Vector2))
			{
				return (T) Convert.ChangeType(GetVector2Average(_elements), typeof(T));
			}
			else if (typeof(T)==typeof(float)) 
			{
				return (T)Convert.ChangeType(GetFloatAverage(_elements), typeof(T));
			}
			else
			{
				throw new ArgumentException($"Type {typeof(T)} not supported for average!");
			}
		}


		private Vector3 GetVector3Average(Queue<T> elements)
		{
			float x=0;
			float y=0;
			float z=0;
			for (int i = 0; i < elements.Count; i++)
			{
				var vec = (Vector3) Convert.ChangeType(elements.ElementAt(i), typeof(Vector3));
				x += vec.x;
				y += vec.y;
				z += vec.z;
			}
			return new Vector3(x/elements.Count, y/elements.Count, z/elements.Count);
		}

		private Vector2 GetVector2Average(Queue<T> elements)
		{
			float x=0;
			float y=0;
			for (int i = 0; i < elements.Count; i++)
			{
				var vec = (Vector2) Convert.ChangeType(elements.ElementAt(i), typeof(Vector2));
				x += vec.x;
				y += vec.y;
			}
			return new Vector2(x/elements.Count, y/elements.Count);
		}

		private float GetFloatAverage(Queue<T> elements)
		{
			float value = 0;
			for (int i = 0; i < elements.Count; i++)
			{
				value += (float)Convert.ChangeType(elements.ElementAt(i), typeof(float));
			}

			// An empty queue gives 0/0 here, so the result is NaN; the vector helpers do the same
			// in each component.
			return value / elements.Count;
		}
	}
}
