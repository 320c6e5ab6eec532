/*
 * Wraps an NLog logger created for this class, so callers can write a message at a chosen level,
 * with or without an exception.
 */
using NLog;
using System;
using System.Data.SqlClient;

namespace AlriRa
{
    public class Commander
    {
        private Logger logger = LogManager.GetCurrentClassLogger();
        public Commander()
        {

        }
        public void WriteLog(LogLevel loglevel, string Message)
        {
            logger.Log(loglevel, Message);
        }
        public void WriteLog(LogLevel loglevel, string Message, Exception ex)
        {
            logger.Log(loglevel, ex, Message);
        }
        /// <summary>
        /// SqlException goes through the same Log call as the general Exception overload.
        /// </summary>
        public void WriteLog(LogLevel loglevel, string Message, SqlException ex)
        {
            logger.Log(loglevel, ex, Message);
        }

    }
}
