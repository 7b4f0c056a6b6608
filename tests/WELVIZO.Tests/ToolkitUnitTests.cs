using System.Collections.Generic;
using UnityEngine;
using WELVIZO.Extensions;
using WELVIZO.Utils;
using Xunit;

namespace WELVIZO.Tests
{
    public class ToolkitUnitTests
    {
    }
}
