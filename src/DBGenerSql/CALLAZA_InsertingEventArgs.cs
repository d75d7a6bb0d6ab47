/*
 * Holds a read-only snapshot of insert progress (a maximum, a current count, the current object's
 * name and a message) as an EventArgs payload.
 */
using System;

namespace CALLAZA.Base.DBGenerSql
{
    public class CALLAZA_InsertingEventArgs : EventArgs
    {
        long callaza_i_lInsertingProgressMaxValue;
        long callaza_i_lInsertingProgressCurrentValue;
        /// <summary>
        /// The constructor always replaces this empty-string default with its argument, so a null
        /// passed in comes back as null.
        /// </summary>
        string callaza_i_sInsertingCurrentObject = "";
        string callaza_i_sInsertingCurrentMessage = "";

        /// <summary>
        /// Stores all four values unchanged. For example, 25 of 100 gives 25 percent to a caller
        /// that divides current by max, and that caller must handle a max of zero.
        /// </summary>
        public CALLAZA_InsertingEventArgs(long callaza_a_lInsertingProgressMaxValue, long callaza_a_lInsertingProgressCurrentValue,
            string callaza_a_sInsertingCurrentObject,
            string callaza_a_sInsertingCurrentMessage)
        {
            callaza_i_lInsertingProgressMaxValue = callaza_a_lInsertingProgressMaxValue;
            callaza_i_lInsertingProgressCurrentValue = callaza_a_lInsertingProgressCurrentValue;
            callaza_i_sInsertingCurrentObject = callaza_a_sInsertingCurrentObject;
            callaza_i_sInsertingCurrentMessage = callaza_a_sInsertingCurrentMessage;
        }

        /// <summary>
        /// Getter only, so values never change after construction.
        /// </summary>
        public long CALLAZA_p_InsertingProgressMaxValue
        {
            get { return callaza_i_lInsertingProgressMaxValue; }
        }

        public long CALLAZA_p_InsertingProgressCurrentValue
        {
            get { return callaza_i_lInsertingProgressCurrentValue; }
        }

        public string CALLAZA_p_InsertingCurrentObject
        {
            get { return callaza_i_sInsertingCurrentObject; }
        }

        public string CALLAZA_p_InsertingCurrentMessage
        {
            get { return callaza_i_sInsertingCurrentMessage; }
        }
    }
}
