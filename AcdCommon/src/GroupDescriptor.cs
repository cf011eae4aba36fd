/*
 * Describes one agent's relation to one group: identity, skill and preference levels, membership,
 * supervisor and agent role, no-answer handling, wrap-up settings and login time. The two
 * constructors differ only in the starting ID and share the same defaults through Init.
 */
using System;

namespace AcdCommon
{
    public class GroupDescriptor
    {
        private string m_ID;
        /// <summary>
        /// Every property is virtual, so a subclass can add checks or side effects to any setting.
        /// </summary>
        public virtual string ID
        {
            get
            {
                return m_ID;
            }

            set
            {
                m_ID = value;
            }
        }

        private string m_name;
        public virtual string Name
        {
            get
            {
                return m_name;
            }

            set
            {
                m_name = value;
            }
        }

        private int m_key;
        public virtual int Key
        {
            get
            {
                return m_key;
            }

            set
            {
                m_key = value;
            }
        }

        private int m_skillLevel;
        public virtual int SkillLevel
        {
            get
            {
                return m_skillLevel;
            }

            set
            {
                m_skillLevel = value;
            }
        }

        private int m_prefLevel;
        public virtual int PreferenceLevel
        {
            get
            {
                return m_prefLevel;
            }

            set
            {
                m_prefLevel = value;
            }
        }

        private bool m_member;
        public virtual bool IsMember
        {
            get
            {
                return m_member;
            }

            set
            {
                m_member = value;
            }
        }

        private bool m_canBeSuper;
        public virtual bool CanBeSupervisor
        {
            get
            {
                return m_canBeSuper;
            }

            set
            {
                m_canBeSuper = value;
            }
        }

        private AgentTypes m_agtType;
        public virtual AgentTypes AgentType
        {
            get
            {
                return m_agtType;
            }

            set
            {
                m_agtType = value;
            }
        }

        private NoAnswerActions m_noAnsAction;
        public virtual NoAnswerActions NoAnswerAction
        {
            get
            {
                return m_noAnsAction;
            }

            set
            {
                m_noAnsAction = value;
            }
        }

        private bool m_autoWrap;
        public virtual bool AutoWrap
        {
            get
            {
                return m_autoWrap;
            }

            set
            {
                m_autoWrap = value;
            }
        }

        private int m_autoWrapTime;
        public virtual int AutoWrapTime
        {
            get
            {
                return m_autoWrapTime;
            }

            set
            {
                m_autoWrapTime = value;
            }
        }

        private DateTime m_loginTime;
        public virtual DateTime LoginTime
        {
            get
            {
                return m_loginTime;
            }

            set
            {
                m_loginTime = value;
            }
        }

        /// <summary>
        /// The ID starts as the empty string instead of null, so GroupDescList.Find can call
        /// ID.Equals on an instance built this way.
        /// </summary>
        public GroupDescriptor()
        {
            m_ID = String.Empty;
            Init();
        }

        public GroupDescriptor(string id)
        {
            m_ID = id;
            Init();
        }

        /// <summary>
        /// Key, AgentType and LoginTime are not set here and keep their type defaults: 0,
        /// AgentTypes.Agent and DateTime.MinValue.
        /// </summary>
        private void Init()
        {
            // The wrap-up time comes from Constants.DEFAULT_AUTO_WRAP_TIMEOUT (30), but auto wrap
            // itself starts off.
            m_autoWrapTime = Constants.DEFAULT_AUTO_WRAP_TIMEOUT;
            m_autoWrap = false;
            m_noAnsAction = NoAnswerActions.None;
            m_canBeSuper = false;
            m_member = false;
            // Skill and preference both start at 1 rather than 0.
            m_skillLevel = 1;
            m_prefLevel = 1;
            m_name = String.Empty;
        }
    }
}
