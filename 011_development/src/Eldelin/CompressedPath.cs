/*
 * Keeps a path as an array of interned segments, split on the platform directory separator, so
 * that repeated folder names share one string instance. ToString joins the segments back together,
 * and the constructor keeps the whole path as a single segment when that result differs from the
 * input.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Eldelin {
    // This is what gets stored in memory.
    public class CompressedPath {
        public CompressedPath(string path, Dictionary<string, string> internDictionary) {
            try {
                segments = path.Split(Path.DirectorySeparatorChar);
                for (int i = 0; i < segments.Length; i++) {
                    segments[i] = Dedupe(segments[i]);
                }
            } catch {
            }
            // If splitting or interning failed, the rejoined text no longer matches, so the
            // unsplit path is stored instead and ToString still returns the input.
            if (ToString() != path) {
                if (Base.Utils.IsDevEnvironment) {
                    Base.Log.WriteWarning($"CompressedPathInternal mismatch, new: {ToString()}, old: {path}, segments: {GetSegments()}");
                }
                segments = new string[] { path };
            }
        }

        //Use the Dictionary in DataStore to intern paths. To switch back to String.Intern it's just (s, null).
        private string Dedupe(string s, Dictionary<string, string> internDictionary = null) {
            if (s == null) {
                return null;
            }
            if (internDictionary == null) {
                return String.Intern(s);
            } else {
                string internedString;
                // The first string stored for a value becomes the shared instance, and later equal
                // strings are swapped for it.
                if (internDictionary.TryGetValue(s, out internedString)) {
                    return internedString;
                } else {
                    internDictionary[s] = s;
                    return s;
                }
            }
        }

        public override string ToString() {
            return string.Join(Path.DirectorySeparatorChar, segments);
        }

        public string GetSegments() {
            return string.Join(", ", segments);
        }

        string[] segments;
    }
}
