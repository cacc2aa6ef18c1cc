-- Tables of the kursovik database. Databases.cs reads them with "select *" by column position,
-- so the column order here matters.
create table tovar (id serial primary key, colichestvo integer not null, name text not null, skladid integer not null);
create table magzin (id serial primary key, name text not null, addres text not null);
create table voditel (id serial primary key, name text not null);
create table posilka (id serial primary key, name text not null);
create table magzin_tovar (magzinid integer not null references magzin, tovarid integer not null references tovar);
create table tovar_posilka (tovarid integer not null references tovar, posilkaid integer not null references posilka);
create table posilka_voditel (posilkaid integer not null references posilka, voditelid integer not null references voditel);
create table posilka_magzin (posilkaid integer not null references posilka, magzinid integer not null references magzin);

-- No screen adds shops or drivers, and a parcel needs one of each.
insert into magzin (name, addres) values ('Магазин 1', 'ул. Ленина, 1'), ('Магазин 2', 'ул. Мира, 2');
insert into voditel (name) values ('Иванов'), ('Петров');
