// Stand-in for SimpleSQL's PrimaryKey attribute, which the configuration row classes carry.
using System;

namespace SimpleSQL
{
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public class PrimaryKeyAttribute : Attribute
    {
    }
}
