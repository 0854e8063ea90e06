/*
 * Base for search criteria. Each subclass supplies a flag, a description and an Execute that
 * returns AdminItems. AddDataAccess stores the connection and M references, and until it runs both
 * fields are null, so it must be called before any subclass code reads them.
 */
using System;
using System.Collections.Generic;
using DaldaLia.M5.BusinessObjects;

/**
 * \brief Namespace containing SearchCriteria files
 */

namespace DaldaLia.M5.DataAccessContract {
    
    public abstract class AbstractSearchCriteria {
        protected IAdminBinDao M;
        protected IRaSystemConnection Connection;

        protected AbstractSearchCriteria() {

            // Every criteria starts with the paging entries #STARTROW and #PAGESIZE set to "0".
            // The property setter is private, but the dictionary itself can be changed, so callers
            // add to it or overwrite these values.
            Parameters = new Dictionary<String, String>(){
                {"#STARTROW", "0"},
                {"#PAGESIZE", "0"}
            };
        }

        /**
        * \brief Method to execute
        * 
        */

        public abstract List<AdminItem> Execute();

        /**
        * \brief Get Flag
        * 
        */

        public abstract String GetFlag();

        /**
        * \brief Get Description
        * 
        */

        public abstract String GetDescription();
      
        /// <summary>
        /// Stores both references as given, without checks; a later call replaces them.
        /// </summary>
        public void AddDataAccess(IRaSystemConnection connection, IAdminBinDao m) {

            Connection = connection;
            M = m;
        }

        public Dictionary<String, String> Parameters { get; private set; }
    }
}
