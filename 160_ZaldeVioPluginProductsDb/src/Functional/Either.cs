using System;

namespace ZaldeVio.Plugin.ProductsDb.Functional
{
    /// <summary>
    /// Represents a value of two possible value types (left or right).
    /// </summary>
    /// <typeparam name="TLeft">The type of the left</typeparam>
    /// <typeparam name="TRight">The type of the right</typeparam>
    public struct Either<TLeft, TRight>
    {
        /// <summary>
        /// Exactly one side is meaningful, chosen by which implicit conversion built the value.
        /// </summary>
        private readonly bool _isLeft;
        private readonly TLeft _left;
        private readonly TRight _right;

        public bool IsLeft => _isLeft;

        public bool IsRight => !IsLeft;

        private TLeft Left => _left;

        private TRight Right => _right;

        private Either(TLeft left)
        {
            _isLeft = true;
            _left = left;
            _right = default(TRight);
        }

        private Either(TRight right)
        {
            _isLeft = false;
            _left = default(TLeft);
            _right = right;
        }

        public TResult Match<TResult>(Func<TLeft, TResult> left, Func<TRight, TResult> right)
        {
            // Both cases must be handled; a default(Either) is treated as right holding
            // default(TRight).
            return IsLeft ? left(Left) : right(Right);
        }

        public static implicit operator Either<TLeft, TRight>(TLeft left) => new Either<TLeft, TRight>(left);

        /// <summary>
        /// TLeft and TRight must differ, or these two conversions would be ambiguous.
        /// </summary>
        public static implicit operator Either<TLeft, TRight>(TRight right) => new Either<TLeft, TRight>(right);
    }
}
