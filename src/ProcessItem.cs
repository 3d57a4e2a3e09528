using System;

namespace OpenGLInterceptor
{
    /// <summary>
    /// One entry of the application list: the process ID and the title of its main window. The
    /// combo box binds to ID as its value and to Name as its text.
    /// </summary>
    public class ProcessItem
    {
        #region Variables
        private int m_iID;
        private string m_strName;
        #endregion

        #region Constructor
        public ProcessItem(int id, string name)
        {
            m_iID = id;
            m_strName = name;
        }
        #endregion

        #region Properties
        public int ID
        {
            get { return m_iID; }
        }

        public string Name
        {
            get { return m_strName; }
        }
        #endregion
    }
}
