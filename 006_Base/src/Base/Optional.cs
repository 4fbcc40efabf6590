using System;

namespace Base
{
	/// <summary>Represents an <see cref="HasValue"/>able container of a value of type <typeparamref name="T"/>.</summary>
	/// <remarks>
	/// <see cref="Optional{T}"/> is generally preferred to allowing a null value.
	/// </remarks>
	/// <typeparam name="T">The type of the object that may be present in the <see cref="Optional{T}"/> container.</typeparam>
	public struct Optional<T>
	{
		/// <summary>
		/// HasValue is true even when value is null.
		/// </summary>
		public Optional(T value)
		{
			this.value = value;
			HasValue = true;
		}

		public T Value
		{
			get
			{
				if(HasValue) return value;
				throw new InvalidOperationException();
			}
		}

		/// <summary>Indicates whether this container has a value.</summary>
		/// <returns>True, if this container has a value; false, otherwise.</returns>
		public bool HasValue { get; private set; }

		public static explicit operator T(Optional<T> optional)
		{
			return optional.Value;
		}

		/// <summary>
		/// Converting null also gives a filled container. Only default(Optional&lt;T&gt;) is empty.
		/// </summary>
		public static implicit operator Optional<T>(T value)
		{
			return new Optional<T>(value);
		}

		public override int GetHashCode()
		{
			// Empty and a filled null both hash to 0.
			return HasValue && value != null ? value.GetHashCode() : 0;
		}

		public override bool Equals(object obj)
		{
			return obj is Optional<T> && Equals((Optional<T>)obj);
		}

		public bool Equals(Optional<T> other)
		{
			// Two empty containers are equal, and an empty one never equals a filled one.
			return HasValue && other.HasValue ?
				object.Equals(value, other.value) :
				this.HasValue == other.HasValue;
		}

		public override string ToString()
		{
			// Returns null when empty or when the value is null.
			return HasValue && value != null ? value.ToString() : null;
		}

		T value;
	}
}
