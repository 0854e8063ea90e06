using System;

namespace DaldaLia.M5.DataAccessContract {

    /**
     * \brief Class used to inform that a concurrency exception occurred during a data change
     */
    public class DataAccessConcurrencyException : Exception {

        /**
         * \brief Constructor
         */
		public DataAccessConcurrencyException() {
		}
	}
}
