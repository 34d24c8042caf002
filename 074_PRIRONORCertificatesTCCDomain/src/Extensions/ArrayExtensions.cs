/*
 * Helpers for rectangular two-dimensional arrays. One fills a new rows-by-cols array from a
 * factory, two pass every cell through a function into a new rectangular or jagged array of the
 * same shape, and one tests whether any cell matches a predicate. All of them walk cells row by
 * row, left to right, and none of them changes the source array.
 */
using System;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;

namespace PRIRONOR.Certificates.TCC.Domain.Extensions
{
    public static class ArrayExtensions
    {

        /// <summary>
        /// Calls the factory once per cell, so a factory that returns a new object gives each cell
        /// its own instance; when rows or cols is zero it is never called.
        /// </summary>
        public static TReturn[,] CreateTwoDimensional<TReturn>(int rows, int cols, Func<TReturn> convertFunc)
        {
            TReturn[,] result = new TReturn[rows,cols];

            for (int i = 0; i < rows; i++)
            {
                for (int j = 0; j < cols; j++)
                {
                    result[i, j] = convertFunc.Invoke();
                }
            }

            return result;
        }

        public static TReturn[,] Convert<TIn, TReturn>(this TIn[,] param, Func<TIn, TReturn> convertFunc)
        {
            var nrows = param.GetLength(0);
            var ncols = param.GetLength(1);
            TReturn[,] result = new TReturn[nrows,ncols];

            for (int i = 0; i < nrows; i++)
            {
                for (int j = 0; j < ncols; j++)
                {
                    result[i, j] = convertFunc.Invoke(param[i,j]);
                }
            }

            return result;
        }

        /// <summary>
        /// Each row gets its own array of cols elements, so a row can later be replaced without
        /// touching the others; only the function is checked for null.
        /// </summary>
        public static TReturn[][] ConvertToJagged<TIn, TReturn>(this TIn[,] param, Func<TIn, TReturn> convert)
        {

            if (convert == null) throw new ArgumentNullException(nameof(convert));

            int rows = param.GetLength(0);
            int cols = param.GetLength(1);

            TReturn[][] result = new TReturn[rows][];

            for (int i = 0; i < rows; i++)
            {
                result[i] = new TReturn[cols];

                for (int j = 0; j < cols; j++)
                {
                    result[i][j] = convert.Invoke(param[i, j]);
                }
            }

            return result;
        }

        /// <summary>
        /// Stops at the first match in row-major order; an array with no cells returns false.
        /// </summary>
        public static bool Any<TIn>(this TIn[,] param, Func<TIn, bool> predicate)
        {
            int rows = param.GetLength(0);
            int cols = param.GetLength(1);

            for(int i = 0; i < rows; i++)
            {
                for (int j = 0; j < cols; j++)
                {
                    if (predicate.Invoke(param[i, j])) return true;
                }
            }

            return false;
        }
        
    }
}
