using System;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using MvvmCross;
using Peldevia.myleave.SharedLib;
using Peldevia.myleave.SharedLib.Models;
using Peldevia.myleave.SharedLib.Services;
using Stubs.Server;

namespace Peldevia.myleave.Tests
{
    /// <summary>
    /// A fresh stub server in this process on a free loopback port, MYLEAVE_API pointing at it, and the
    /// IService that App registers.
    /// </summary>
    public sealed class Backend : IAsyncDisposable
    {
        public const string Jane = "jane.doe@company.example", JanePassword = "Leave2024!";
        public WebApplication Server;
        public IService Api;

        public Store Store => Server.Services.GetRequiredService<Store>();

        public static async Task<Backend> Start()
        {
            var server = await OnDevice.FreshProcess();
            HeadlessSetup.Start();
            return new Backend { Server = server, Api = Mvx.IoCProvider.Resolve<IService>() };
        }

        public Task<appSession> SignIn(string user = Jane, string password = JanePassword) => Api.Login(new Login { UserName = user, Password = password });

        public Task<APIRegistrationResponse> Verify(string lastName, string companyEeId, string dob, string last4) =>
            Api.GetRegistrationVerificationWithLastName(new APIRegistrationRequest { LastName = lastName, CompanyEEId = companyEeId, DOB = dob, Last4SSN = last4 });

        public ValueTask DisposeAsync() => Server.DisposeAsync();
    }
}
