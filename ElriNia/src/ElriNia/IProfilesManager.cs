/*
 * Stores settings objects under names, with a separate hidden set. The retrieve calls take the
 * Type to rebuild and return object, so callers must cast the result.
 */
using System;

namespace ElriNia {
  public interface IProfilesManager {
    object PrefsTemplate { get; set; }

    string[] ProfileNames { get; }

    string DeleteProfile(string name);

    object RetrieveProfile(string name, Type profileClass);

    string SaveProfile(object settings, string name);

    string DeleteHiddenProfile(string name);

    bool HiddenProfileExists(string name);

    object RetrieveHiddenProfile(string name, Type profileClass);

    string SaveHiddenProfile(HiddenProfile settings, string name);
  }
}
