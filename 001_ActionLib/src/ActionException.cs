/*
 * An exception that carries an integer error code and a text description, both of which can still
 * be changed after it is constructed.
 */
using System;
using Xceed.Wpf.Toolkit;
using System.Windows;
using System.Xml.Serialization;
using Microsoft.Office.Interop.Excel;


namespace ActionLib
{
    public class ActionException : Exception
    {
        private int mExceptionCode;
        public int ExceptionCode
        {
            get { return mExceptionCode; }
            set { mExceptionCode = value; }
        }
        private string mDescription;
        public string Description
        {
            get { return mDescription; }
            set { mDescription = value; }
        }

        /// <summary>
        /// Uses the code's decimal text as the description, so code 42 gives "42".
        /// </summary>
        public ActionException(int err)
        {
            ExceptionCode = err;
            Description = err.ToString();
        }

        /// <summary>
        /// Stores the given description unchanged, without adding the code to it.
        /// </summary>
        public ActionException(int err, string description)
        {
            ExceptionCode = err;
            Description = description;
        }
    }
}
