/*
 * Keeps an ordered list of UserInfo entries matched by Id with ordinal string equality, offering
 * bulk add, delete, update and replace plus lookups. Every method except the constructors takes a
 * lock on the instance, and the nested SearchIndex calls re-enter that same lock. UserInfoList
 * returns the live list, so changes made through it bypass the lock.
 */
using System;
using System.Collections.Generic;
using System.Security.AccessControl;
using System.Security.Principal;

namespace CALTETIX.Softphone.DataMeeting.Common
{
	public class UserList
	{
		public UserList()
			: this(null)
		{
		}

		public UserList(UserInfo[] userInfoList)
		{
			if(userInfoList == null){
				return;
			}
			UserInfoList.AddRange(userInfoList);
		}

		private List<UserInfo> userInfoList = new List<UserInfo>();
		public List<UserInfo> UserInfoList
		{
			get{ return userInfoList; }
		}

		/// <summary>
		/// Appends without checking for existing ids, so duplicates can build up.
		/// </summary>
		public void AddUser(UserInfo[] userInfoList)
		{
			lock (this) {
				if(userInfoList == null) {
					return;
				}
				UserInfoList.AddRange(userInfoList);
			}
		}

		public void DeleteUser(UserInfo[] userInfoList)
		{
			lock (this) {
				if(userInfoList == null) {
					return;
				}
				// Only the first entry with each id is removed: deleting a from [a, b, a] leaves
				// [b, a]. Unknown ids are ignored.
				foreach(UserInfo item in userInfoList) {
					int index = SearchIndex(item.Id);
					if(index != -1) {
						UserInfoList.RemoveAt(index);
					}
				}
			}
		}

		public void ReplaceUser(UserInfo[] userInfoList)
		{
			lock (this) {
				if(userInfoList == null) {
					return;
				}
				// A null array leaves the list untouched, while an empty array clears it.
				UserInfoList.RemoveRange(0,UserInfoList.Count);
				foreach(UserInfo item in userInfoList) {
					UserInfoList.Add(item);
				}
			}
		}

		public void UpdateUser(UserInfo[] userInfoList)
		{
			lock (this) {
				if(userInfoList == null) {
					return;
				}
				foreach(UserInfo item in userInfoList) {
					int index = SearchIndex(item.Id);
					// Ids that are not already present are not added.
					if(index != -1) {
						this.UserInfoList[index] = item;
					}
				}
			}
		}

		public UserInfo Search(string id)
		{	
			lock (this) {
				if(id == null) {
					return null;
				}
				foreach(UserInfo info in this.UserInfoList) {
					if(info.Id == id) {
						return info;
					}
				}
				return null;
			}
		}

		public int SearchIndex(string id)
		{
			lock (this) {
				if(id == null) {
					return -1;
				}
				int index = 0;
				foreach(UserInfo info in this.UserInfoList) {
					if(info.Id == id) {
						return index;
					}
					index ++;
				}
				return -1;
			}
		}

		public bool IsExist(string id)
		{
			lock (this) {
				// Unlike Search and SearchIndex, this treats an empty id as absent even if an
				// entry has an empty Id.
				if(id == null || id.Length == 0) {
					return false;
				}

				foreach(UserInfo info in this.UserInfoList) {
					if(info.Id == id) {
						return true;
					}
				}
				return false;
			}
		}
	}
}
