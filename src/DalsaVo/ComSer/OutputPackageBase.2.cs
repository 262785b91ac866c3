using DalsaVo.ComSer;
using System.Runtime.CompilerServices;

namespace DalsaVo.ComSer
{
}
