/*
 * Builds a new random identifier on every read of Uid: a random UUID turned into 32 hex characters
 * by removing its hyphens. Two reads never share a cached value.
 */
using AndroidX.Fragment.App;
using Java.Util;
using Newtonsoft.Json;
using System;

namespace Org.Fenvivel.JwPlanner
{
    public static class Sync
    {
        public static string Uid
        {
            get
            {
                return UUID.RandomUUID().ToString().Replace("-", "");
            }
        }
    }
}
