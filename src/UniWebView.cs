/*
 * Defines two small value types for a web view. The first holds edge insets that are compared side
 * by side. The second is a message built from a URL-like string: the constructor splits it on
 * "://", joins the rest back together, cuts it at the first '?', and decodes each key=value pair
 * into a dictionary.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class UniWebViewEdgeInsets {
    public int top;
    public int left;
    public int bottom;
    public int right;
    
    public UniWebViewEdgeInsets(int aTop, int aLeft, int aBottom, int aRight) {
        top = aTop;
        left = aLeft;
        bottom = aBottom;
        right = aRight;
    }
    
    public override int GetHashCode () {
        // The hash is the sum of the four sides, so (1,2,3,4) and (4,3,2,1) get the same hash,
        // while Equals still tells them apart.
        return (top + left + bottom + right).GetHashCode ();
    }
    
    public override bool Equals (object obj) {
        if (obj == null || GetType() != obj.GetType()) {
            return false;
        }
        UniWebViewEdgeInsets insets = (UniWebViewEdgeInsets)obj;
        return (top == insets.top && left == insets.left && bottom == insets.bottom && right == insets.right);
    }
    
    /// <summary>
    /// Both operators call Equals on the left operand, so that operand must not be null.
    /// </summary>
    public static bool operator == (UniWebViewEdgeInsets inset1, UniWebViewEdgeInsets inset2) {
        return inset1.Equals (inset2);
    }
    
    public static bool operator != (UniWebViewEdgeInsets inset1, UniWebViewEdgeInsets inset2) {
        return !inset1.Equals (inset2);
    }
}

public struct UniWebViewMessage {
    public string rawMessage { get; private set; }
    public string scheme { get; private set; }
    public string path { get; private set; }
    public Dictionary<string, string> args { get; private set; }
    
    public UniWebViewMessage(string rawMessage) : this() {
        this.rawMessage = rawMessage;
        
        // Only the exact "://" separator counts. A string without it leaves scheme, path and args
        // null and logs an error.
        string[] messageParts = rawMessage.Split(new string[]{ "://" }, StringSplitOptions.None);
        if (messageParts.Length >= 2) {
            scheme = messageParts[0];
            string body = string.Empty;
            for (int i = 1; i < messageParts.Length; i++) {
                body += messageParts[i];
            }
            
            string[] paths = body.Split('?');
            path = paths[0].TrimEnd('/');
            
            args = new Dictionary<string, string>();
            if (paths.Length > 1) {
                foreach (string entry in paths[1].Split('&')) {
                    string[] buffers = entry.Split('=');
                    // Entries with no '=' are skipped. A repeated key keeps its last value, and
                    // for "a=b=c" only "b" is stored.
                    if (buffers.Length > 1) {
                        args[buffers[0]] = WWW.UnEscapeURL(buffers[1]);
                    }
                }
            }
        } else {
            Debug.LogError("Bad url scheme. Can not be parsed to UniWebViewMessage: " + rawMessage);
        }
    }
}
