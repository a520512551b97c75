/*
 * Wraps the collection endpoints of the REST service: listing all collections, creating one and
 * deleting one by name. It follows the asset calls' pattern: arguments are checked synchronously,
 * a JSON RestRequest runs on the inherited RestClient, and the HTTP status in the continuation
 * decides between the result and a typed exception. In every case 200 is the only success code.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using RestSharp.Portable;
using RestSharp.Portable.Serializers;
using ObsaDex.CloudServices.Api.Apis.Errors;
using ObsaDex.CloudServices.Api.Apis.Exceptions;
using ObsaDex.CloudServices.Api.Models.AssetService;
using ObsaDex.CloudServices.Api.OAuth;
using ObsaDex.CloudServices.Api.RestSharp;

namespace ObsaDex.CloudServices.Api.Apis.AssetService
{
    public class CollectionApi : BaseApi, ICollectionApi
    {
        /// <summary>
        /// As with AssetApi, the token-provider constructor hands BaseApi the provider and true,
        /// the config-only one hands it null and false, and both pass api/v2.
        /// </summary>
        public CollectionApi( IOauth2AccessTokenProvider tokenProvider, ApiConfig config ) : base( tokenProvider, config, "api/v2", true ) { }

        public CollectionApi( ApiConfig config) : base(null, config, "api/v2", false) { }

        public Task<List<AssetCollection>> GetAllCollectionsAsync()
        {
            var request = new RestRequest
                {
                    Resource = "collections",
                    Method = HttpMethod.Get,
                    Serializer = new JsonSerializer(),
                };
            request.AddHeader( "Accept", "application/json" );

            return RestClient
                .ExecuteAsync<List<AssetCollection>>( request )
                .ContinueAndPropagateExceptions( response => {
                    // Even listing everything treats 404 as ResourceDoesNotExistException rather
                    // than an empty result; response.Data is returned only on 200.
                    switch( response.StatusCode )
                    {
                        case HttpStatusCode.NotFound:
                            throw new ResourceDoesNotExistException( response.ToErrorString() );

                        default:
                            if( response.StatusCode != HttpStatusCode.OK )
                            {
                                throw new UnexpectedServerResponseException( response.ToErrorString() );
                            }

                            return response.Data;
                    }
                } );
        }

        public Task CreateCollectionAsync( CreateCollectionRequest createRequest )
        {
            // Name, lower-case name, title and description are checked in that order and only the
            // first problem is reported; a name like Photos fails the case check even when title
            // and description are also blank.
            if( string.IsNullOrWhiteSpace(createRequest.Name) )
            {
                throw new ArgumentException( "The collection name cannot be empty" );
            }

            if( createRequest.Name.ToCharArray().Any( char.IsUpper ) )
            {
                throw new ArgumentException( "The collection name must contain only lower-case characters" );
            }

            if( string.IsNullOrWhiteSpace( createRequest.Title ) )
            {
                throw new ArgumentException( "The collection title cannot be empty" );
            }

            if( string.IsNullOrWhiteSpace( createRequest.Description ) )
            {
                throw new ArgumentException( "The collection description cannot be empty" );
            }

            var request = new RestRequest
                {
                    Resource = "collections",
                    Method = HttpMethod.Post,
                    Serializer = new JsonSerializer(),
                };
            request.AddHeader( "Accept", "application/json" );
            // The request object itself becomes the JSON body of the POST.
            request.AddBody( createRequest );

            return RestClient
                .ExecuteAsync( request )
                .ContinueAndPropagateExceptions( response => {
                    // On 409 the message is built from createRequest.Name instead of the server's
                    // error text, for example This collection already exists: photos. There is no
                    // 404 case here, so a 404 becomes UnexpectedServerResponseException.
                    switch( response.StatusCode )
                    {
                        case HttpStatusCode.Unauthorized:
                            throw new UnauthorizedException( response.ToErrorString() );

                        case HttpStatusCode.Conflict:
                            throw new ResourceAlreadyExistsException( string.Format( "This collection already exists: {0}", createRequest.Name ) );

                        default:
                            if( response.StatusCode != HttpStatusCode.OK )
                            {
                                throw new UnexpectedServerResponseException( response.ToErrorString() );
                            }

                            return true;
                    }
                } );
        }

        public Task DeleteCollectionAsync( string name )
        {
            if( string.IsNullOrWhiteSpace( name ) )
            {
                throw new ArgumentException( "The collection name cannot be null or empty", "name" );
            }

            // The name is formatted into the path as collections/{name}; a blank name is rejected
            // earlier, before any request is built.
            var request = new RestRequest
                {
                    Resource = string.Format("collections/{0}", name),
                    Method = HttpMethod.Delete,
                    Serializer = new JsonSerializer(),
                };
            request.AddHeader( "Accept", "application/json" );

            return RestClient
                .ExecuteAsync( request )
                .ContinueAndPropagateExceptions( response => {
                    // Delete gives 401 and 404 their own exceptions and returns true on 200 only
                    // so the continuation has a value.
                    switch( response.StatusCode )
                    {
                        case HttpStatusCode.Unauthorized:
                            throw new UnauthorizedException( response.ToErrorString() );

                        case HttpStatusCode.NotFound:
                            throw new ResourceDoesNotExistException( response.ToErrorString() );

                        default:
                            if( response.StatusCode != HttpStatusCode.OK )
                            {
                                throw new UnexpectedServerResponseException( response.ToErrorString() );
                            }

                            return true;
                    }
                } );
        }
    }
}
